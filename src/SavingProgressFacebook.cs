/*
 * Shows a timed progress panel. Show replays the panel's animation and fills the child slider from
 * 0 toward 1 over animationLength seconds, then shows an interstitial ad and plays the panel
 * animation backwards. The slider and animation are found in Start, so Show only works after Start
 * has run.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SavingProgressFacebook : MonoBehaviour 
{
    public static SavingProgressFacebook INSTANCE;

    #region Private Variables

    private Slider slider;
    private DOTweenAnimation anim;

    //Animation
    [SerializeField] private float animationLength = 1.5f;



    #endregion Private Variables

    #region Unity Methods

    private void Awake()
    {
        INSTANCE = this;
    }

    private void Start()
    {
        slider = GetComponentInChildren<Slider>();
        anim = GetComponent<DOTweenAnimation>();
    }

    #endregion Unity Methods

    #region Public Methods

    public void Show()
    {
        anim.DORestart(false);
        StartCoroutine(LoadAnimation());
    }

    private IEnumerator LoadAnimation()
    {
        float elapsed = 0;
        // The slider is set before elapsed grows, so its last value stays just under 1. With 1.5 s
        // at 60 frames per second, it ends near 0.99.
        while(elapsed<animationLength)
        {
            slider.value = elapsed / animationLength;
            elapsed += Time.deltaTime;
            yield return null;
        }
        AdsManager.INSTANCE.ShowInterstitial();
        anim.DOPlayBackwards();
    }

    #endregion Public Methods

    #region Private Methods

    #endregion Private Methods
}
