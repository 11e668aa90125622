/*
 * Snaps a ScrollRect to the nearest child after the pointer is released and reports page changes.
 * Start waits one frame for layout, then records, for each direct child of the content, the
 * content offset that centres it on the chosen axis. Update picks the recorded centre closest to
 * the current offset and fires onPageChange when that index changes. While snapping, it halves the
 * remaining gap each frame with movement set to unrestricted, and pressing the pointer again
 * restores the original movement type and stops snapping.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class ralviRenScrollSnap : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    ScrollRect scrollRect = null;
    List<float> centerOfElements = null;
    int currentPage = default(int);
    ScrollRect.MovementType initialMovementType;
    bool snap = false;

    [SerializeField]
    private bool isHorizontal = true;
    public Action<int> onPageChange = (i) => {} ;

    public void MoveToPageIndex(int index)
    {
        StartCoroutine(ActualMoveToPageIndex(index));
    }

    IEnumerator ActualMoveToPageIndex(int index)
    {
        // MoveToPageIndex can be called before Start has measured the pages, so this waits one
        // frame at a time until the list exists.
        while (centerOfElements == null)
        {
            yield return 0;
        }

        scrollRect.content.anchoredPosition = isHorizontal 
            ? new Vector2(-centerOfElements[index], 0f)
            : new Vector2(0f, -centerOfElements[index]);
    }

    float TargetAxis(Vector2 vector)
    {
        return isHorizontal ? vector.x : vector.y;
    }

    float TargetLength(Rect rect)
    {
        return isHorizontal ? rect.width : rect.height;
    }

    IEnumerator Start()
    {
        yield return 0;
        if (scrollRect == null) scrollRect = GetComponent<ScrollRect>();
        // Only direct children of the content count as pages, kept in hierarchy order, so nested
        // elements are ignored.
        centerOfElements = scrollRect.content.GetComponentsInChildren<RectTransform>()
            .Where(item => item.transform.parent == scrollRect.content.transform)
            .Select(item => TargetAxis(item.Center()) + TargetLength(scrollRect.GetComponent<RectTransform>().rect) / 2f)
            .ToList();
        initialMovementType = scrollRect.movementType; 

        // With no pages the component disables itself, so Update never calls First on an empty
        // list.
        enabled = !(centerOfElements.Count() == 0);
    }

    void Update()
    {
        if (centerOfElements == null)
        {
            return;
        }
        // The closest centre is the one that minimises |centre + offset|, because the content
        // moves negatively to show later pages.
        var mostApproachElement = centerOfElements.OrderBy(item =>
                Mathf.Abs(item + TargetAxis(scrollRect.content.anchoredPosition))
            ).First();
        var nowPage = centerOfElements
            .Select((v, i) => new { v, i })
            .First(item => item.v == mostApproachElement).i;
        var distance = mostApproachElement + TargetAxis(scrollRect.content.anchoredPosition);

        if (currentPage != nowPage)
        {
            currentPage = nowPage;
            onPageChange(currentPage);
        }

        if (!snap)
        {
            return;
        }

        // Example: a gap of 40 and a scroll of 5 this frame make 20 > 5, so velocity is dropped
        // and the content moves 20, which halves the gap.
        if (Mathf.Abs(distance) / 2f > Mathf.Abs(TargetAxis(scrollRect.velocity * Time.deltaTime)))
        {
            scrollRect.velocity = Vector2.zero;
            scrollRect.content.anchoredPosition += isHorizontal ? new Vector2(-distance / 2f, 0f) : new Vector2(0f, -distance / 2f);
        }

        // Halving never reaches exactly zero, so a threshold of one unit ends snapping.
        if (Mathf.Abs(distance) < 1f)
        {
            scrollRect.movementType = initialMovementType;
            snap = false;
            return;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Unrestricted keeps the ScrollRect's own elastic or clamped movement from acting on the
        // content while the snap steps move it.
        scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
        snap = true;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        scrollRect.movementType = initialMovementType;
        snap = false;
    }
}
