/*
 * Animates a placeholder rectangle that previews where a dragged tile would attach to a target,
 * growing out from the target's position toward the chosen side. Show stores the target position
 * and side, snaps to a starting size collapsed to zero along the growth axis, then tweens size and
 * position over 0.15 s. Hide reads those stored values to collapse back along the same axis over
 * 0.1 s. Both first kill any tweens on the RectTransform so a new preview never runs against an
 * old one. The tint and the error sign show whether the link is allowed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace VALROVIA.WordProblem
{
    public class LinkTileGhost : MonoBehaviour
    {
        RectTransform rectTransform;

        Vector2 linkTargetPos;
        LinkTileSide linkTileSide;

        [SerializeField] Color colorDefault;
        [SerializeField] Color colorDisable;

        Image ghostImage;
        [SerializeField] Image errorSign;

        void Start()
        {
            rectTransform = GetComponent<RectTransform>();
            // Zeroes the width so the ghost is invisible until the first Show; the height is kept
            // for the side links.
            rectTransform.sizeDelta = new Vector2(0, rectTransform.sizeDelta.y); ;

            ghostImage = GetComponent<Image>();
        }

        public void Show(ValueTileBase currentTile, Vector2 targetPos, Vector2 targetSize, LinkTileSide side, bool canLink)
        {
            // Stops a running Show or Hide tween before new start values are set, so they are not
            // overwritten mid-animation.
            DOTween.Kill(rectTransform);

            linkTargetPos = targetPos;
            linkTileSide = side;

            Vector2 sizeDelta = currentTile.SizeDelta;

            if(currentTile is ValueBracket)
            {
                // A bracket previews at the target's width instead of its own.
                sizeDelta = new Vector2(targetSize.x, sizeDelta.y);
            }
            // For example, a tile of size (80, 30) on a target of height 50 gives halfSize 40 and
            // halfSizeY 40, the distance between the centres of the two rectangles when they are
            // stacked.
            float halfSize = sizeDelta.x / 2;
            float halfSizeY = (sizeDelta.y + targetSize.y) / 2;

            rectTransform.anchoredPosition = targetPos;
            switch (side)
            {
                case LinkTileSide.Left:
                    //start size
                    targetPos = new Vector2(targetPos.x + halfSize, targetPos.y);
                    rectTransform.sizeDelta = new Vector2(0, sizeDelta.y);
                    break;
                case LinkTileSide.Right:
                    targetPos = new Vector2(targetPos.x - halfSize, targetPos.y);
                    rectTransform.sizeDelta = new Vector2(0, sizeDelta.y);
                    break;
                case LinkTileSide.TopLeft:
                case LinkTileSide.TopRight:
                    rectTransform.sizeDelta = new Vector2(sizeDelta.x, 0);

                    // The top and bottom cases start at zero height, offset half the tile width
                    // from the target centre, then slide vertically by halfSizeY while the height
                    // grows.
                    float startXtop = linkTargetPos.x + ((linkTileSide == LinkTileSide.TopLeft) ? sizeDelta.x : -sizeDelta.x) / 2;
                    rectTransform.anchoredPosition = new Vector2(startXtop, targetPos.y);
                    targetPos = new Vector2(startXtop, targetPos.y - halfSizeY);
                    break;
                case LinkTileSide.BottomLeft:
                case LinkTileSide.BottomRight:
                    rectTransform.sizeDelta = new Vector2(sizeDelta.x, 0);

                    float startXbottom = linkTargetPos.x + ((linkTileSide == LinkTileSide.BottomLeft) ? sizeDelta.x : -sizeDelta.x) / 2;
                    rectTransform.anchoredPosition = new Vector2(startXbottom, targetPos.y);
                    targetPos = new Vector2(startXbottom, targetPos.y + halfSizeY);
                    break;
            }
            rectTransform.DOSizeDelta(sizeDelta, 0.15f);
            rectTransform.DOAnchorPos(targetPos, 0.15f);

            SetCanLink(canLink);
        }

        void SetCanLink(bool b)
        {
            Color targetColor = b ? colorDefault : colorDisable;
            // Returns early when the state is unchanged, so the error sign keeps its current
            // alpha.
            if (ghostImage.color == targetColor)
                return;

            ghostImage.color = targetColor;
            // The error sign uses the disable colour, with alpha 0 when linking is allowed and 0.4
            // when it is not.
            errorSign.color = new Color(colorDisable.r, colorDisable.g, colorDisable.b, b ? 0 : 0.4f);
        }

        public void Hide()
        {
            Vector2 targetPos = linkTargetPos;

            DOTween.Kill(rectTransform);
            // Collapses along the same axis that Show grew, moving back toward the stored target
            // coordinate on that axis.
            if (linkTileSide == LinkTileSide.Left || linkTileSide == LinkTileSide.Right)
            {
                rectTransform.DOSizeDelta(new Vector2(0, rectTransform.sizeDelta.y), 0.1f);
                rectTransform.DOAnchorPos(new Vector2(targetPos.x, rectTransform.anchoredPosition.y), 0.1f);
            }
            else
            {
                rectTransform.DOSizeDelta(new Vector2(rectTransform.sizeDelta.x, 0), 0.1f);
                rectTransform.DOAnchorPos(new Vector2(rectTransform.anchoredPosition.x, targetPos.y), 0.1f);
            }
        }
    }
}
