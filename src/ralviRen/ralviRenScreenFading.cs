/*
 * Full-screen fade layer built on a touch-blocking screen object; it is set up through chained
 * calls and then started by FadeIn or FadeOut. Starting sets the Image alpha to the opposite end,
 * begins a TweenAlpha toward the target, and starts a coroutine that calls Finish after the same
 * duration. Finish destroys the layer after a fade-in or keeps it opaque after a fade-out, then
 * runs the callback.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

namespace ralviRen
{
    public class ralviRenScreenFading : MonoBehaviour
    {
        Action onFadingFinish;
        bool isFadeIn;

        public static ralviRenScreenFading Create(GameObject rootObject)
        {
            // The Image, Button and ralviRenTouchBlockScreen used below are read from the object
            // returned here.
            var rootObj = ralviRenTouchBlockScreen.Create(rootObject);
            return rootObj.AddComponent<ralviRenScreenFading>();
        }

        public ralviRenScreenFading ScreenColor(Color screenColor)
        {
            GetComponent<Image>().color = screenColor;
            return this;
        }

        public ralviRenScreenFading OnFadingFinish(Action onFinish)
        {
            onFadingFinish = onFinish;
            return this;
        }

        public ralviRenScreenFading SkipOnClick()
        {
            // A click stops the pending Schedule coroutine, so Finish is not called a second time,
            // and jumps to the end state; the separate TweenAlpha component keeps running.
            GetComponent<ralviRenTouchBlockScreen>().OnClick.AddListener(()=>
                {
                    StopAllCoroutines();
                    Finish();
                });

            return this;
        }

        public ralviRenScreenFading ThroughRaycast()
        {
            // Removes the Button and stops the object from blocking raycasts, so input reaches
            // whatever lies beneath it.
            Destroy(GetComponent<Button>());
            gameObject.AddComponent<CanvasGroup>().blocksRaycasts = false;
            return this;
        }

        public void FadeIn(float duration)
        {
            isFadeIn = true;
            StartFading(duration);
        }

        public void FadeOut(float duration)
        {
            isFadeIn = false;
            StartFading(duration);
        }

        void StartFading(float duration)
        {
            var currentColor = GetComponent<Image>().color;
            // A fade-in goes from opaque to clear and reveals the scene, while a fade-out goes
            // from clear to opaque.
            currentColor.a = isFadeIn ? 1f : 0f;
            GetComponent<Image>().color = currentColor;
            TweenAlpha.Begin(gameObject, duration, isFadeIn ? 0f : 1f);
            StartCoroutine(Schedule(duration));
        }

        IEnumerator Schedule(float duration)
        {
            yield return new WaitForSeconds(duration);
            Finish();
        }

        void Finish()
        {
            if(isFadeIn)
            {
                Destroy(gameObject);
            }
            else
            {
                var currentColor = GetComponent<Image>().color;
                // Full opacity is forced here in case SkipOnClick cut the tween short.
                currentColor.a = 1f;
                GetComponent<Image>().color = currentColor;
            }
            if(onFadingFinish != null)
            {
                onFadingFinish();
            }
        }
    }
}
