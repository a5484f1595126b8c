/*
 * Shows a single reusable message pop-up. Show replays its DOTween animation from the start and
 * sets the title and description; Hide plays the same animation backwards.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class PopUpManager : MonoBehaviour
{
    public static PopUpManager INSTANCE;

    #region Variables
    [SerializeField] private TextMeshProUGUI titleText;
    [SerializeField] private TextMeshProUGUI descriptionText;
    #endregion

    #region Unity Methods

    private void Awake()
    {
        INSTANCE = this;
    }

    #endregion Unity Methods

    #region Public Methods

    public void Show(string title, string description)
    {
        GetComponent<DOTweenAnimation>().DORestart(false);
        titleText.text = title;
        descriptionText.text = description;
    }

    public void Hide()
    {
        GetComponent<DOTweenAnimation>().DOPlayBackwards();
    }

    #endregion
}
