using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Blends every LightClip on the track onto the bound Light. Any weight the clips leave unused is
/// filled with the light's own starting values.
/// </summary>
public class LightMixerBehaviour : PlayableBehaviour
{
    // NOTE: This function is called at runtime and edit time.  Keep that in mind when setting the values of properties.
    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        // Without a bound Light nothing is captured or changed.
        m_TrackBinding = playerData as Light;
        
        if (m_TrackBinding == null)
            return;

        //This is the first frame, so we save the current settings as default values
        //                     so we can revert to them after the clip(s) have ended!
        if (!m_FirstFrameHappened)
        {
            m_DefaultColor = m_TrackBinding.color;
            m_DefaultIntensity = m_TrackBinding.intensity;
            m_FirstFrameHappened = true;
        }

        
        //Get the number of clips
        int inputCount = playable.GetInputCount ();

        //Track the properties we calculate in the for-loop below.
        Color blendedColor = Color.clear;
        float blendedIntensity = 0f;
        // Weight below 1 is filled by the stored default. One clip at weight 0.25 with intensity 4
        // over a default of 1 gives 4·0.25 + 1·0.75 = 1.75.
        float totalWeight = 0f;
        float greatestWeight = 0f; 
        int numInputs = 0;

        
        //Loop through the clips, get the properties and blend.
        for (int i = 0; i < inputCount; i++)
        {
            float inputWeight = playable.GetInputWeight (i);
            ScriptPlayable<LightBehaviour> inputPlayable = (ScriptPlayable<LightBehaviour>)playable.GetInput(i);
            LightBehaviour input = inputPlayable.GetBehaviour ();
            
            // Use the above variables to process each frame of this playable.
            blendedColor += input.color * inputWeight;
            blendedIntensity += input.intensity * inputWeight;

            totalWeight += inputWeight;
            
            // Keep track of which clip has the highest weight for editor updating.
            if(inputWeight > greatestWeight)
              greatestWeight = inputWeight;
                                                
            if (!Mathf.Approximately (inputWeight, 0f))
                numInputs++;
        }

        //Set the Light properties
        m_TrackBinding.color = blendedColor + m_DefaultColor * ( 1f - totalWeight);
        m_TrackBinding.intensity = blendedIntensity + m_DefaultIntensity * (1f - totalWeight);
    }

    // Called when the playable graph stops playing
    public override void OnPlayableDestroy(Playable playable)
    {
       
        // Cleared before the null check so the next graph run re-captures defaults.
        m_FirstFrameHappened = false;

        if (m_TrackBinding == null)
            return;

        //Put the lights values back to what they were
        m_TrackBinding.color = m_DefaultColor;
        // Restores the values captured on the first frame.
        m_TrackBinding.intensity = m_DefaultIntensity;
    }

    Color m_DefaultColor;
    float m_DefaultIntensity;
    bool m_FirstFrameHappened;
    Light m_TrackBinding;
}
