/*
 * Shows a reference-counted waiting indicator. Each Show adds one to the count and each Hide takes
 * one away. The first Show turns the background on at once and starts a coroutine that reveals the
 * root after a delay. The last Hide turns the background off and hides the root half a second
 * later. While the count is positive, Update counts down a timeout; when it runs out,
 * ResetRefCount stops the coroutines and hides both parts. Start publishes the component through
 * the static Instance and OnDestroy clears it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Framework
{
    public class Waiting : MonoBehaviour
    {
        public int _refCount = 0;
        public Transform _root;
        public Transform _background;
        public float _duration = 10.0f;
        /// <summary>
        /// Seconds left before the timeout forces a reset. Every Show sets it to _duration plus the
        /// delay, so a default Show gives 10 + 2 = 12 seconds.
        /// </summary>
        float _leftTime = 10.0f;

        static Waiting _instance;
        public static Waiting Instance
        {
            get
            {
                return _instance;
            }
        }

        void Start()
        {
            _instance = this;

            if (_root == null)
            {
                _root = transform.Find("Root");
            }

            if (_background == null)
            {
                _background = transform.Find("Background");
            }

            if (_root)
            {
                _root.gameObject.SetActive(false);
            }

            if (_background)
            {
                _background.gameObject.SetActive(false);
            }
        }

        void OnDestroy()
        {
            _instance = null;
        }

        void Update()
        {
            // The countdown only runs while something is shown, and each Show restarts it, so the
            // timeout is measured from the latest Show.
            if (_refCount > 0)
            {
                _leftTime -= Time.deltaTime;

                if (_leftTime <= 0.0f)
                {
                    ResetRefCount();
                }
            }
        }

        public IEnumerator DelayShow(object value)
        {
            // The delay arrives boxed through the string overload of StartCoroutine, so the caller
            // must pass a float or this cast throws.
            yield return new WaitForSeconds((float)value);

            if (_root)
            {
                _root.gameObject.SetActive(true);
            }
        }

        public void Show()
        {
            Show(2.0f);
        }

        public void Show(float delayTime)
        {
            _leftTime = _duration + delayTime;

            // Post-increment means only the change from 0 to 1 starts the display; nested Show
            // calls only extend the timeout.
            if (_refCount++ == 0)
            {
                // Stopping by name matches coroutines started by name, so a pending DelayHide from
                // an earlier Hide cannot hide the root after this Show.
                StopCoroutine("DelayShow");
                StopCoroutine("DelayHide");
                StartCoroutine("DelayShow", delayTime);

                if (_background)
                {
                    _background.gameObject.SetActive(true);
                }
            }
        }

        public IEnumerator DelayHide(object value)
        {
            yield return new WaitForSeconds((float)value);

            if (_root)
            {
                _root.gameObject.SetActive(false);
            }
        }

        public void Hide()
        {
            // An extra Hide (such as one after the timeout reset the count) leaves the count at 0,
            // so the next Show still makes the 0 to 1 change.
            if (_refCount > 0 && --_refCount == 0)
            {
                StopCoroutine("DelayShow");
                StopCoroutine("DelayHide");
                // The root stays up 0.5 seconds after the background goes off; a Show inside that
                // window cancels this hide.
                StartCoroutine("DelayHide", 0.5f);

                if (_background)
                {
                    _background.gameObject.SetActive(false);
                }
            }
        }

        public void ResetRefCount()
        {
            // Stops any pending DelayShow or DelayHide so neither can change the root after the
            // reset.
            StopAllCoroutines();
			_refCount = 0;


            if (_background)
            {
                _background.gameObject.SetActive(false);
            }

            if (_root)
            {
                _root.gameObject.SetActive(false);
            }
        }
    }
}
