/*
 * Acts as a drop zone beside the tray that either deletes or rotates a shape. The action depends
 * on whether the object is named "Delete" or "Rotate". The trigger callbacks remember the shape
 * hovering over the zone, and UseOption, called through ShapeOptionsTray.TryOptions, acts on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ShapeOptionDrop : MonoBehaviour
{

    private bool hovered;
    private GameObject hoveringShape;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<Shape>() != null)
        {
            hovered = true;
            hoveringShape = other.gameObject;
            Debug.Log(hoveringShape.name);
        }
    }


    IEnumerator OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<Shape>() != null)
        {
            // Waits one frame before forgetting the shape, so a UseOption call later in the same
            // frame still finds it.
            yield return null;
            hovered = false;
            hoveringShape = null;
        }
    }

    public void UseOption()
    {
        if (hovered)
        {
            if (name == "Delete")
            {
                if (hoveringShape != null)
                {
                    Debug.Log("Deleting" + hoveringShape.name);
                    // Goes through ShapeManager's setter, so deleting the last tray shape deals
                    // three new ones.
                    ShapeManager.INSTANCE.numberOfShapesInTray--;
                    ShapeManager.INSTANCE.shapesInTray.Remove(hoveringShape);
                    hoveringShape.SetActive(false);
                    Destroy(hoveringShape);
                    // A shape brought back by the last-move button leaves alone: show the others.
                    if (GamePlayManager.INSTANCE.lastMoveUsed)
                        ShapeManager.INSTANCE.ShowCurrentShapesAfterLastMove();
                    BoardManager.INSTANCE.CheckBoard();
                    // Clearing this keeps the Rotate block below from acting in the same call.
                    hovered = false;
                }
            }

        }
        if (hovered)
        {
            // Rotate swaps the collider size so the footprint follows the 90 degree turn.
            if (name == "Rotate")
            {
                if (hoveringShape != null)
                {
                    var size = hoveringShape.GetComponent<BoxCollider2D>().size;
                    hoveringShape.transform.DOPunchRotation(new Vector3(0, 0, 90f), 0.3f, 1, 0.2f);
                    // For example, a 2 by 1 collider becomes 1 by 2.
                    hoveringShape.GetComponent<BoxCollider2D>().size = new Vector2(size.y, size.x);
                    hovered = false;
                }
            }
        }
    }



}
