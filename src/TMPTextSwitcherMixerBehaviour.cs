/*
 * Mixer that blends a TextMeshProUGUI's color and font size from its clips by weight, and shows
 * the text of the heaviest clip. The binding's own color, size and text are captured on the first
 * processed frame. These defaults fill whatever weight the clips leave, and they are put back when
 * the playable is destroyed.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

using TMPro;

public class TMPTextSwitcherMixerBehaviour : PlayableBehaviour
{
    Color m_DefaultColor;
    float m_DefaultFontSize;
    string m_DefaultText;

    TextMeshProUGUI m_TrackBinding;
    bool m_FirstFrameHappened;

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        m_TrackBinding = playerData as TextMeshProUGUI;

        if (m_TrackBinding == null)
            return;

        // Defaults are read only before any clip has written to the binding. OnPlayableDestroy
        // clears this flag so that a rebuilt graph captures them again.
        if (!m_FirstFrameHappened)
        {
            m_DefaultColor = m_TrackBinding.color;
            m_DefaultFontSize = m_TrackBinding.fontSize;
            m_DefaultText = m_TrackBinding.text;

            m_FirstFrameHappened = true;
        }

        int inputCount = playable.GetInputCount();

        Color blendedColor = Color.clear;
        float blendedFontSize = 0;
        float totalWeight = 0f;
        float greatestWeight = 0f;
        int totalInputs = 0;

        for (int i = 0; i < inputCount; i++)
        {
            float inputWeight = playable.GetInputWeight(i);
            ScriptPlayable<TMPTextSwitcherBehaviour> inputPlayable = (ScriptPlayable<TMPTextSwitcherBehaviour>)playable.GetInput(i);
            TMPTextSwitcherBehaviour input = inputPlayable.GetBehaviour();
            
            blendedColor += input.color * inputWeight;
            blendedFontSize += input.fontSize * inputWeight;
            totalWeight += inputWeight;

            // The comparison is strict, so on a tie the earlier input's text is kept.
            if (inputWeight > greatestWeight)
            {
                m_TrackBinding.text = input.text;
                greatestWeight = inputWeight;
            }

            if (!Mathf.Approximately(inputWeight, 0f))
                totalInputs++;
        }

        // Remaining weight goes to the defaults. For example, one clip at weight 0.25 gives 0.25
        // of its color plus 0.75 of the default color.
        m_TrackBinding.color = blendedColor + m_DefaultColor * (1f - totalWeight);
        m_TrackBinding.fontSize = Mathf.RoundToInt(blendedFontSize + m_DefaultFontSize * (1f - totalWeight));

        // The default text returns when the unused weight is larger than every clip's weight,
        // unless exactly one clip is non-zero. A lone clip at 0.2 keeps its text, but clips at 0.1
        // and 0.2 leave 0.7 and show the default.
        if (totalInputs != 1 && 1f - totalWeight > greatestWeight)
        {
            m_TrackBinding.text = m_DefaultText;
        }
    }

    public override void OnPlayableDestroy(Playable playable)
    {
        if (m_TrackBinding != null)
        {
            m_TrackBinding.color = m_DefaultColor;
            m_TrackBinding.fontSize = m_DefaultFontSize;
            m_TrackBinding.text = m_DefaultText;
        }

        m_FirstFrameHappened = false;
    }
}
