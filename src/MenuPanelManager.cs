/*
 * Sets up explicit up/down navigation among the Buttons and Sliders under this object and finds
 * the first one to select. Start walks the hierarchy once through updateNavigation. That pass
 * links each active, interactable Button or Slider to the nearest such control before and after it
 * among its siblings, adds a MenuButtonController carrying a running index, and searches every
 * other child. setNavigationItem writes the links, and Getany is a separate depth-first search
 * behind GetFirstSelectableNode.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPanelManager : MonoBehaviour
{
    /// <summary>
    /// Counted across the whole tree in visit order and never reset, so each control linked in one
    /// Start gets a distinct index.
    /// </summary>
    int indexCount;

    // Start is called before the first frame update
    void Start()
    {
        updateNavigation(this.transform);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Explicit mode means only the given up and down links are followed, and left and right stay
    /// empty. A null neighbour leaves that direction unset, and on each of the three objects a
    /// Button is used in preference to a Slider.
    /// </summary>
    void setNavigationItem(GameObject Item,GameObject PreviousBtn, GameObject NextBtn)
    {
        Navigation Navtree = new Navigation();
    
        Navtree.mode = Navigation.Mode.Explicit;
    

        if (PreviousBtn != null)
        {
            Button PrevButton = PreviousBtn.GetComponent<Button>();
            Slider PrevSlider = PreviousBtn.GetComponent<Slider>();
            if (PrevButton != null)
            {
                Navtree.selectOnUp = PrevButton;
            }
            else if (PrevSlider != null)
            {
                Navtree.selectOnUp = PrevSlider;
            }
            
        }

        if (NextBtn != null)
        {
            Button NextButton = NextBtn.GetComponent<Button>();
            Slider NextSlider = NextBtn.GetComponent<Slider>();
            if (NextButton != null)
            {
                Navtree.selectOnDown = NextButton;
            }
            else if (NextSlider != null)
            {
                Navtree.selectOnDown = NextSlider;
            }

        }

        Button ButtonToNav = Item.GetComponent<Button>();
        Slider SldierToNav = Item.GetComponent<Slider>();

        if (ButtonToNav != null)
        {
            ButtonToNav.navigation = Navtree;
        }
        else if (SldierToNav != null)
        {
            SldierToNav.navigation = Navtree;
        }


    }

    /// <summary>
    /// PreviousBtn is local to each call, so links only join siblings under one parent. Example:
    /// children A (button), B (panel holding slider C) and D (button) give A index 0 with down to
    /// D, C index 1 with no links, and D index 2 with up to A.
    /// </summary>
    void updateNavigation(Transform node)
    {
        GameObject PreviousBtn = null;
        for (int i = 0; i < node.childCount; i++)
        {
            
            GameObject child = node.GetChild(i).gameObject;
            Button button = child.GetComponent<Button>();
            Slider sldier = child.GetComponent<Slider>();
            if ((button != null && button.IsInteractable() && button.IsActive()) || (sldier != null && sldier.IsInteractable() && sldier.IsActive()))
            {
                MenuButtonController buttonController = child.AddComponent<MenuButtonController>();
                buttonController.btnIndex = indexCount;

                GameObject NextBtn = null;
                // Only later direct siblings are scanned, and the first active, interactable one
                // wins; a panel in between is skipped, not searched.
                for (int loop = i + 1; loop < node.childCount; loop++)
                {
                    Button nextready = node.GetChild(loop).GetComponent<Button>();
                    Slider nextreadysld = node.GetChild(loop).GetComponent<Slider>();
                    if (nextready != null || nextreadysld != null)
                    {
                        if (nextready != null && nextready.IsInteractable() && nextready.IsActive())
                        {
                            NextBtn = nextready.gameObject;
                        }
                        else if (nextreadysld != null && nextreadysld.IsInteractable() && nextreadysld.IsActive())
                        {
                            NextBtn = nextreadysld.gameObject;
                        }

                    }
                    if (NextBtn!= null)
                    {
                        break;
                    }
                }

                setNavigationItem(child, PreviousBtn , NextBtn);
                PreviousBtn = child;
                indexCount++;
            }
            else
            {
                // A child that is not a usable control is searched for controls of its own; the
                // children of a usable control are never visited.
                updateNavigation(child.transform);
            }


        }
    }

    public GameObject GetFirstSelectableNode()
    {
        return Getany(transform).gameObject;
    }

    /// <summary>
    /// Checks Node itself before its children, in order, and returns the first active, interactable
    /// Button or Slider, or null when the subtree has none.
    /// </summary>
    Transform Getany(Transform Node)
    {
        Button button = Node.GetComponent<Button>();
        Slider sldier = Node.GetComponent<Slider>();
        if (button != null && button.IsInteractable() && button.IsActive())
        {
            return button.transform;
        }
        else if (sldier != null && sldier.IsInteractable() && sldier.IsActive())
        {
            return sldier.transform;
        }
        else
        {
            for (int i = 0; i < Node.childCount; i++)
            { 
                Transform found = Getany(Node.GetChild(i));
                if (found != null)
                {
                    return found;
                }
            }
        }
        return null;
    }
}
