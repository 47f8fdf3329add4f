/*
 * Runs a three-panel carousel. The active panel fills the centre, the previous one sits shrunk
 * over the back button and the next one sits over the forward button. A horizontal drag past
 * epsilon, or a button call, moves the active panel out to a button slot while the incoming panel
 * grows from the opposite slot to the centre, both through LeanTween. isMoving blocks a new switch
 * until the outgoing panel's scale tween completes. menuState decides which GameObject
 * ActivePanel, NextPanel and PreviousPanel return.
 */
using System;
using UnityEngine;

public class PanelManager : MonoBehaviour
{
    public GameObject arenaPanel;
    public GameObject armoryPanel;
    public GameObject teamPanel;
    public GameObject searchingOpponentPanel;
    public GameObject wormThemeChoosingPanel;
    private Vector3 leftButton;
    private Vector3 rightButton;
    private Vector3 mainPanel;
    public RectTransform forwardButton;
    public RectTransform backButton;
    
    public float timeToMovePanel;
    /// <summary>
    /// Local scale the incoming panel starts from before it grows to 1.
    /// </summary>
    public Vector3 buttonPanelSize;
    private Rect fullSize;
    private Rect buttonSize;
    private Vector3 scale;
    private Vector3 touchPosition;
    private bool isMoving;
    private bool swiped;
    /// <summary>
    /// Minimum horizontal drag, in screen pixels, that counts as a swipe.
    /// </summary>
    public float epsilon;

    public enum MenuStates 
    {
        arena,
        armory,
        team
    }

    public MenuStates menuState;

    private void Start()
    {
        // These points are read from the scene before InitiallizePanels moves any panel, so they
        // stay fixed as the carousel's three slots.
        mainPanel = new Vector3(ActivePanel().transform.position.x, ActivePanel().transform.position.y, 0);
        leftButton = new Vector3(backButton.transform.position.x, backButton.transform.position.y, 0);
        rightButton = new Vector3(forwardButton.transform.position.x, forwardButton.transform.position.y, 0);

        fullSize = arenaPanel.GetComponent<RectTransform>().rect;
        buttonSize = forwardButton.rect;


        // Ratio of button size to panel size; a 200 by 100 button over a 1000 by 500 panel gives
        // 0.2, 0.2, 1.
        scale = new Vector3(buttonSize.width / fullSize.width, buttonSize.height / fullSize.height, 1);
        InitiallizePanels();

        // The theme choice panel is shown only while GameInfo.themeChosen is false.
        if (GameInfo.themeChosen)
            wormThemeChoosingPanel.SetActive(false);
        else
            wormThemeChoosingPanel.SetActive(true);
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            touchPosition = Input.mousePosition;
            swiped = false;
        }
        if (Input.GetMouseButton(0) && !swiped)
        {
            // One drag switches once; a drag made while a panel moves switches when it stops.
            if(Input.mousePosition.x - touchPosition.x < -epsilon)
            {
                swiped = !isMoving;
                ChangePanelForward();
            }   
            if (Input.mousePosition.x - touchPosition.x > epsilon)
            {
                swiped = !isMoving;
                ChangePanelBack();
            }
            
        }
    }

    public void InitiallizePanels()
    {
        PreviousPanel().transform.position = leftButton;
        PreviousPanel().transform.localScale = scale;

        NextPanel().transform.position = rightButton;
        NextPanel().transform.localScale = scale;
    }

    /// <summary>
    /// PreviousPanel is read before menuState advances. From arena, team jumps to the right slot,
    /// the state becomes armory, armory grows in from the right and arena shrinks to the left,
    /// which leaves arena as previous and team as next.
    /// </summary>
    public void ChangePanelForward()
    {
        if (!isMoving)
        {
            isMoving = true;

            LeanTween.move(ActivePanel(), leftButton, timeToMovePanel);
            LeanTween.scale(ActivePanel(), scale, timeToMovePanel).setOnComplete(() => {
                Debug.Log("Finished mooving panel");
                // Only the outgoing panel's scale tween clears the flag; the incoming tweens use
                // the same duration.
                isMoving = false;
            });

            PreviousPanel().transform.position = rightButton;
            menuState = NextState();
            ActivePanel().transform.position = rightButton;
            ActivePanel().transform.localScale = buttonPanelSize;
            ActivePanel().SetActive(true);
            LeanTween.move(ActivePanel(), mainPanel, timeToMovePanel);
            LeanTween.scale(ActivePanel(), new Vector3(1, 1, 1), timeToMovePanel);
        }        
    }

    public void ChangePanelBack()
    {
        if (!isMoving)
        {
            isMoving = true;

            LeanTween.move(ActivePanel(), rightButton, timeToMovePanel);
            LeanTween.scale(ActivePanel(), scale, timeToMovePanel).setOnComplete(() => {
                Debug.Log("Finished mooving panel");
                isMoving = false;
            });

            // Mirrors the forward switch: the current next panel becomes the new previous one, so
            // it jumps to the left slot before menuState steps back.
            NextPanel().transform.position = leftButton;
            menuState = PreviousState();
            ActivePanel().transform.position = leftButton;
            ActivePanel().transform.localScale = buttonPanelSize;
            ActivePanel().SetActive(true);
            LeanTween.move(ActivePanel(), mainPanel, timeToMovePanel);
            LeanTween.scale(ActivePanel(), new Vector3(1, 1, 1), timeToMovePanel);
        }
    }

    private MenuStates NextState()
    {
        // Wraps using the enum's name count: team (2) plus 1 is 3, and 3 modulo 3 gives arena.
        return (MenuStates)(((int)menuState + 1) % Enum.GetNames(typeof(MenuStates)).Length);
    }
    private MenuStates PreviousState()
    {
        // Adding the count before the modulo keeps the operand non-negative, since C# % keeps the
        // sign: arena gives (0 - 1 + 3) % 3 = 2, which is team.
        return (MenuStates)(((int)menuState - 1 + Enum.GetNames(typeof(MenuStates)).Length) % Enum.GetNames(typeof(MenuStates)).Length);
    }

    /// <summary>
    /// Returns null for any menuState outside the three named values.
    /// </summary>
    private GameObject ActivePanel()
    {
        GameObject result = null;
        switch (menuState)
        {
            case MenuStates.arena:
                result = arenaPanel;
                break;
            case MenuStates.armory:
                result = armoryPanel;
                break;
            case MenuStates.team:
                result = teamPanel;
                break;
        }
        return result;
    }

    private GameObject NextPanel()
    {
        GameObject result = null;
        switch (menuState)
        {
            case MenuStates.arena:
                result = armoryPanel;
                break;
            case MenuStates.armory:
                result = teamPanel;
                break;
            case MenuStates.team:
                result = arenaPanel;
                break;
        }
        return result;
    }

    private GameObject PreviousPanel()
    {
        GameObject result = null;
        switch (menuState)
        {
            case MenuStates.arena:
                result = teamPanel;
                break;
            case MenuStates.armory:
                result = arenaPanel;
                break;
            case MenuStates.team:
                result = armoryPanel;
                break;
        }
        return result;
    }

    public void BattleButton()
    {
        searchingOpponentPanel.SetActive(true);
    }
}
