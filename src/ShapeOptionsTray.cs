/*
 * Shows or hides the two shape-option zones by playing their DOTween animations forwards or
 * backwards. It does so only when the saved shapeOptions setting is on. isShowing keeps a repeated
 * show or hide from replaying. TryOptions passes the drop to both zones, so children 0 and 1 must
 * carry both a DOTweenAnimation and a ShapeOptionDrop.
 */
using UnityEngine;
using DG.Tweening;
public class ShapeOptionsTray : MonoBehaviour
{
    public static ShapeOptionsTray INSTANCE;

    [HideInInspector] public bool isShowing;

    private void Awake()
    {
        // Assigned on every Awake, so the last instance to wake holds it.
        INSTANCE = this;
    }

    public void ShowOptions()
    {
        if (!isShowing)
        {
            if (GameData.INSTANCE.gameDataObject.shapeOptions)
            {
                transform.GetChild(0).GetComponent<DOTweenAnimation>().DORestart();
                transform.GetChild(1).GetComponent<DOTweenAnimation>().DORestart();
                isShowing = true;
            }
        }
    }

    public void HideOptions()
    {
        if (isShowing)
        {
            // If the setting is off at hide time, isShowing stays true.
            if (GameData.INSTANCE.gameDataObject.shapeOptions)
            {
                transform.GetChild(0).GetComponent<DOTweenAnimation>().DOPlayBackwards();
                transform.GetChild(1).GetComponent<DOTweenAnimation>().DOPlayBackwards();
                isShowing = false;
            }
        }
    }

    public void TryOptions()
    {
        transform.GetChild(0).GetComponent<ShapeOptionDrop>().UseOption();
        transform.GetChild(1).GetComponent<ShapeOptionDrop>().UseOption();
    }
}
