/*
 * Tests for ralviRenScrollSnap on a 100×100 scroll view holding three 100-unit pages. Build places
 * the snap either on the view or on a separate object that receives the ScrollRect through its
 * scrollRect field, sets isHorizontal, records onPageChange in lastPage and waits two frames.
 * Tests then move the content, send pointer events and count frames while the snap moves it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ScrollSnapTests : Scene
{
    ralviRenScrollSnap snap;
    ScrollRect scroll;
    int lastPage = -1;

    void Build(bool horizontal, bool snapElsewhere = false)
    {
        var view = Make("view", null, typeof(ScrollRect));
        // When the snap sits on a separate object, its scrollRect field is set further down.
        var snapObject = snapElsewhere ? Make("snap", null) : view;
        snapObject.AddComponent<ralviRenScrollSnap>();
        view.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        var content = Make("content", view);
        content.SetActive(true);
        for (var i = 0; i < 3; i++)
        {
            var page = Make("page" + i, content);
            // Pages sit 100 units apart along the scroll axis.
            page.GetComponent<RectTransform>().anchoredPosition = horizontal ? new Vector2(100 * i, 0) : new Vector2(0, 100 * i);
            page.SetActive(true);
        }
        scroll = view.GetComponent<ScrollRect>();
        scroll.content = content.GetComponent<RectTransform>();
        snap = snapObject.GetComponent<ralviRenScrollSnap>();
        if (snapElsewhere) UnityHost.Set(snap, "scrollRect", scroll);
        UnityHost.Set(snap, "isHorizontal", horizontal);
        snap.onPageChange = i => lastPage = i;
        view.SetActive(true);
        snapObject.SetActive(true);
        UnityHost.Frames(2);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void HorizontalPagesSnapToTheNearestOnPointerUp(bool snapElsewhere)
    {
        Build(true, snapElsewhere);
        // Page i is centred at content x = -(100 i + 50).
        scroll.content.anchoredPosition = new Vector2(-130, 0);
        snap.OnPointerUp(new PointerEventData(null));
        UnityHost.Frame();
        // During the snap the movement type is Unrestricted, and it returns to Elastic when the
        // snap is done.
        Assert.Equal(ScrollRect.MovementType.Unrestricted, scroll.movementType);
        UnityHost.Frames(10);
        // -130 is 20 from page 1's centre at -150 and 80 from page 0's centre at -50. The content
        // therefore settles on -150 within 10 frames.
        Assert.Equal(-150f, scroll.content.anchoredPosition.x, 0);
        Assert.Equal(1, lastPage);
        Assert.Equal(ScrollRect.MovementType.Elastic, scroll.movementType);
    }

    [Fact]
    public void APointerDownStopsTheSnap()
    {
        Build(true);
        scroll.content.anchoredPosition = new Vector2(-130, 0);
        snap.OnPointerUp(new PointerEventData(null));
        UnityHost.Frame();
        // A pointer down in the middle of a snap stops the motion, so the position stays the same
        // over the following frames.
        snap.OnPointerDown(new PointerEventData(null));
        var x = scroll.content.anchoredPosition.x;
        UnityHost.Frames(5);
        Assert.Equal(x, scroll.content.anchoredPosition.x);
    }

    [Fact]
    public void VerticalPagesMoveToAnIndex()
    {
        Build(false);
        snap.MoveToPageIndex(2);
        UnityHost.Frame();
        // Page 2 is centred at y = -(100 × 2 + 50) = -250 after a single frame.
        Assert.Equal(new Vector2(0, -250), scroll.content.anchoredPosition);
        Assert.Equal(2, lastPage);
    }
}
