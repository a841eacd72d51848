/*
 * Controls one collectible totem. Its colour type tints the listed sprite renderers, and Start
 * loads a soul prefab of that type under totemSoul. Animator parameters, the 2D collider and the
 * particles show whether it is active or taken. setupTotem runs on Awake and from the editor
 * button, which also renames the object. TotemUsed reports the object's name to GameController
 * once. SetTotemAsTaken only changes the look and does not report.
 */
using DG.Tweening;
using System.ComponentModel.Design;
using Cinemachine;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Febucci.UI;
using TMPro;
using UnityEngine.UI;

public class Totem : MonoBehaviour
{
    public int TotemIndexPerChapter;
    public int TotemChapter;

    public GameObject TotemObj;

    public CinemachineVirtualCamera CameraTotem;
    public ParticleSystem[] TotemParticles;
    public TotemType _TotemType;
    private Color TotemGreen = new Color(0.403f, 0.981f, 0.292f, 1f);
    private Color TotemBlue = new Color(0.004f, 0.9f, 1f, 1f);
    private Color TotemRed = new Color(0.981f, 0.346f, 0.18f, 1f);
    private Color TotemGold = new Color(1f, 0.97f, 0.0f, 1f);
    public SpriteRenderer[] ItemsToPaint;
    public Animator anim;
    private Color currentColor;
    public bool adjust;
    public bool taken;

    public GameObject totemSoul;
    public GameObject fxTotemTaken;

    [Button("Update Name")]
    void GenerateName()
    {
        setupTotem();
        // For index 2, type Red and chapter 1 the name becomes 2;Red;1, which is the name
        // TotemUsed later passes to GameController.AddTakenTotem.
        gameObject.name = TotemIndexPerChapter.ToString() + ";" + _TotemType.ToString() + ";" + TotemChapter.ToString();
    }

    private void Awake()
    {
        setupTotem();
    }

    void Start()
    {
        Vector3 pos = new Vector3(totemSoul.transform.position.x, totemSoul.transform.position.y, 0.4f);
        // Each of the four types loads its soul prefab from Resources by path and puts it at local
        // offset (-0.7, 0, -1.25) under totemSoul; any other value adds no soul.
        switch (_TotemType)
        {
            case TotemType.Red:
                GameObject soulInstanceRed = Instantiate(Resources.Load("Prefabs/Souls/soul_red", typeof(GameObject))) as GameObject;
                soulInstanceRed.transform.SetParent(totemSoul.transform);
                soulInstanceRed.transform.localPosition = new Vector3(-0.7f, 0, -1.25f);
                break;
            case TotemType.Blue:
                GameObject soulInstanceBlue = Instantiate(Resources.Load("Prefabs/Souls/soul_blue", typeof(GameObject))) as GameObject;
                soulInstanceBlue.transform.SetParent(totemSoul.transform);
                soulInstanceBlue.transform.localPosition = new Vector3(-0.7f, 0, -1.25f);
                break;
            case TotemType.Green:
                GameObject soulInstanceGreen = Instantiate(Resources.Load("Prefabs/Souls/soul_green", typeof(GameObject))) as GameObject;
                soulInstanceGreen.transform.SetParent(totemSoul.transform);
                soulInstanceGreen.transform.localPosition = new Vector3(-0.7f, 0, -1.25f);
                break;
            case TotemType.Gold:
                GameObject soulInstanceGold = Instantiate(Resources.Load("Prefabs/Souls/soul_gold", typeof(GameObject))) as GameObject;
                soulInstanceGold.transform.SetParent(totemSoul.transform);
                soulInstanceGold.transform.localPosition = new Vector3(-0.7f, 0, -1.25f);
                break;
            default:
                break;
        }
    }

    public void setupTotemCam(bool active)
    {
        CameraTotem.enabled = active;
    }

    private void setupTotem()
    {
        TotemType type = _TotemType;

        // A type outside the four cases leaves currentColor as it was, which is transparent black
        // (all zeros) before any assignment.
        switch(type)
        {
            case TotemType.Red:
                currentColor = TotemRed;
                break;
            case TotemType.Blue:
                currentColor = TotemBlue;
                break;
            case TotemType.Green:
                currentColor = TotemGreen;
                break;
            case TotemType.Gold:
                currentColor = TotemGold;
                break;
        }
       
        foreach (SpriteRenderer sr in ItemsToPaint)
        {
            sr.color = currentColor;
        }
    }
    public void GetTotem()
    {
        anim.SetTrigger("activating");
    }

    public void TotemTakenFX(GameObject _parent)
    {
        // The effect is created at the parent's position and rotation and parented to it, so it
        // moves with that object.
        Instantiate(fxTotemTaken, _parent.transform.position, _parent.transform.rotation, _parent.transform);
    }

    public void TotemUsed()
    {
        // Makes the call one-shot: later calls return before reporting the name again or touching
        // the collider.
        if (beingtaken) return;
        beingtaken = true;
        GameController.Instance.AddTakenTotem(name);

        // Disable box collider
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
    }

    public void SetTotemAsTaken()
    {
        // Switches the animator to its inactive state and turns off the collider and particles,
        // but neither reports to GameController nor sets beingtaken.
        anim.SetBool("inactive", true);
        // Disable box collider

        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        // disable particles
        ParticlesEnabled(false);
        
    }

    public void ParticlesEnabled(bool enabled)
    {
        // Null entries in TotemParticles are skipped, so empty slots in the array are tolerated.
        foreach(var particleSystem in TotemParticles)
        {
            if (particleSystem != null)
            {
                if (enabled)
                    particleSystem.Play();
                else
                    particleSystem.Stop();
            }
        }
    }

    /// <summary>
    /// Set only by TotemUsed and never reset here, so it stays true for the life of the component.
    /// </summary>
    private bool beingtaken;
}
