using UnityEngine;
using DG.Tweening;

/// <summary>
/// Offers to load the game found in the cloud save; Show replays its tween from the start, Hide
/// plays it back.
/// </summary>
public class LoadPlayFabGamePopUp : MonoBehaviour
{
    public static LoadPlayFabGamePopUp INSTANCE;

    void Awake() => INSTANCE = this;

    public void Show()
    {
        gameObject.GetComponent<DOTweenAnimation>().DORestart();
    }

    public void Hide()
    {
        gameObject.GetComponent<DOTweenAnimation>().DOPlayBackwards();
    }
}
