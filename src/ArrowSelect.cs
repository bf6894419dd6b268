/*
 * Runs the arrow panel. Toggles pick up to GameManager.selectedWeaponsCount weapons from the first
 * availableWeaponsCount, and the play button becomes interactable when the ticked count reaches
 * that quota and is cleared otherwise. Clicking an arrow button stores its index in the static
 * currentArrow and shows its sprite. Showing the panel disables Aim so presses don't move the
 * reticle; Exit re-enables it and unpauses the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowSelect : MonoBehaviour
{
    CanvasGroup cg;
    public GameObject[] arrows;
    public static int currentArrow = 0;
    public Button[] buttons;
    public Sprite[] arrowSprites;
    public Image arrowBtn;
    public Toggle[] toggles;
    public Button play;
    public bool[] selectedWeapons;
    int weaponsCount;

    void Awake()
    {
        cg = GetComponent<CanvasGroup>();
        arrowSprites = Resources.LoadAll<Sprite>("ArrowSprites/");
    }

    // Use this for initialization
    void Start()
    {
        SetTogglesListeners();
        AddListenerForArrowButtons();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void SetAvailableArrows()
    {
        // toggles must have at least as many entries as buttons. Toggles past
        // availableWeaponsCount stay locked, and so do unticked ones while the quota is ticked.
        for (int i = 0; i < buttons.Length; i++)
        {
            if (i < GameManager.availableWeaponsCount && (selectedWeapons[i] || weaponsCount < GameManager.selectedWeaponsCount))
            {
                toggles[i].interactable = true;
            }
            else {
                toggles[i].interactable = false;
            }
        }
    }

    void SetTogglesListeners()
    {
        // One flag per toggle, kept in step by the listeners below.
        selectedWeapons = new bool[toggles.Length];
        for (int i = 0; i < toggles.Length; i++)
        {
            int ii = i;
            toggles[i].onValueChanged.AddListener((a) => {
                selectedWeapons[ii] = toggles[ii].isOn;
                // The count stops at the quota and at zero: with a quota of 2, ticking a second
                // toggle makes the count 2 and locks every unticked toggle.
                if (selectedWeapons[ii] && weaponsCount < GameManager.selectedWeaponsCount) {weaponsCount++; }
                if (!selectedWeapons[ii] && weaponsCount > 0) { weaponsCount--; }
                if (weaponsCount == GameManager.selectedWeaponsCount)
                {
                    for (int j = 0; j < toggles.Length; j++)
                    {
                        if (!selectedWeapons[j])
                            toggles[j].interactable = false;
                    }
                    play.interactable = true;
                }
                else
                {
                    // Below the quota, unticked toggles within the available range are unlocked
                    // again; ticked ones were never locked, so they can still be unticked.
                    for (int j = 0; j < toggles.Length; j++)
                    {
                        if (!selectedWeapons[j] && j < GameManager.availableWeaponsCount)
                        {
                            toggles[j].interactable = true;
                        }
                    }

                    play.interactable = false;
                }

            });
        }
    }

    void AddListenerForArrowButtons()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            int ii = i;
            buttons[i].onClick.AddListener(() =>
            {
                currentArrow = ii;
                arrowBtn.sprite = arrowSprites[ii];
            });
        }
    }

    public void ShowSelectArrowPanel()
    {
        FindObjectOfType<Aim>().enabled = false;
        // Alpha, interactable and blocksRaycasts together show the panel and let it take input;
        // Exit reverses all three.
        cg.alpha = 1;
        cg.interactable = true;
        cg.blocksRaycasts = true;
        SetAvailableArrows();
    }

    public void Exit()
    {
        FindObjectOfType<Aim>().enabled = true;
        GameManager.UnPause();
        cg.alpha = 0;
        cg.interactable = false;
        cg.blocksRaycasts = false;
    }

    public void Play()
    {
        Exit();
    }
}
