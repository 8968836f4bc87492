// Stand-in for the EasyUIAnimator package: an animation plays for its duration, then ends.
using System.Collections.Generic;
using UnityEngine;

namespace EasyUIAnimator
{
    public class UIAnimator : MonoBehaviour
    {
        private static UIAnimator instance;
        internal List<UIAnimation> playing = new List<UIAnimation>();

        public static UIAnimator Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject animator = new GameObject("UIAnimator");
                    DontDestroyOnLoad(animator);
                    instance = animator.AddComponent<UIAnimator>();
                }
                return instance;
            }
        }

        void Update()
        {
            foreach (UIAnimation animation in playing.ToArray())
            {
                animation.timeLeft -= Time.unscaledDeltaTime;
                if (animation.timeLeft <= 0)
                {
                    playing.Remove(animation);
                }
            }
        }

        public void RemoveAllAnimations()
        {
            playing.Clear();
        }
    }

    public class UIAnimation : MonoBehaviour
    {
        public float duration = 0.5f;
        internal float timeLeft;

        public bool IsPlaying => UIAnimator.Instance.playing.Contains(this);

        /// <summary>
        /// Here Play only starts a countdown and changes nothing on screen, unlike the package,
        /// whose animations move, scale or rotate the UI element.
        /// </summary>
        public void Play()
        {
            timeLeft = duration;
            if (!IsPlaying)
            {
                UIAnimator.Instance.playing.Add(this);
            }
        }
    }
}

public class UIFixedAnimation : EasyUIAnimator.UIAnimation
{
}

public class UIParallelAnimation : EasyUIAnimator.UIAnimation
{
}
