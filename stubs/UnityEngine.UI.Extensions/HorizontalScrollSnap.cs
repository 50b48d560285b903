// Replacement for the UI Extensions HorizontalScrollSnap (own code, written from the game's calls): pages are the
// content's children, one viewport width apart; GoToScreen glides the content there over frames.
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public int StartingScreen;
        public ScrollRect _scroll_rect;
        public int _currentPage;
        public bool _lerp;
        public bool _pointerDown;
        float _lerpTarget;

        float PageWidth { get { return _scroll_rect.viewport.sizeDelta.x; } }
        int Pages { get { return _scroll_rect.content.childCount; } }

        void DistributePages()
        {
            for (int i = 0; i < Pages; i++)
                _scroll_rect.content.GetChild(i).localPosition = new Vector3(i * PageWidth, 0, 0);
        }

        /// <summary>Lays the pages out and jumps to StartingScreen.</summary>
        public void StartScreenChange()
        {
            DistributePages();
            SetContentX(-StartingScreen * PageWidth);
        }

        public void GoToScreen(int screenIndex)
        {
            _lerpTarget = -screenIndex * PageWidth;
            _lerp = true;
        }

        void Update()
        {
            if (!_lerp) return;
            float x = Mathf.Lerp(_scroll_rect.content.localPosition.x, _lerpTarget, 7.5f * Time.deltaTime);
            if (Mathf.Abs(x - _lerpTarget) < 0.25f) { x = _lerpTarget; _lerp = false; }
            SetContentX(x);
        }

        void SetContentX(float x)
        {
            var p = _scroll_rect.content.localPosition;
            _scroll_rect.content.localPosition = new Vector3(x, p.y, p.z);
            _currentPage = Mathf.RoundToInt(Mathf.Clamp(-x / PageWidth, 0, Pages - 1));
            _scroll_rect.horizontalNormalizedPosition = Pages > 1 ? -x / ((Pages - 1) * PageWidth) : 0;
        }
    }
}
