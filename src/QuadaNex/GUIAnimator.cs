/*
 * Plays named or numbered groups of NGUI tweens configured in the inspector. A Play call finds the
 * group, waits the optional main delay in a coroutine, then reconfigures and starts every tweener
 * in it. For each tweener that has a sound, it schedules a one-shot clip that starts after that
 * tweener's own delay.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using System;
using System.Collections;

namespace QuadaNex {
    public class GUIAnimator : MonoSingleton<GUIAnimator>
    {
        [LabelText("Список групп твинеров")]
        [SerializeField]
        private List<TweenerGroup> _allTweneers;

        public void PlayTweenersGroup(string nameGroup, float mainDelay = 0.0f)
        {
            // List.Find returns null when no group has this name, so an unknown name throws here,
            // before any coroutine starts; with duplicate names, the first match in the list wins.
            StartCoroutine(MainDelay(
                _allTweneers.Find(group => group._name == nameGroup)._tweeners,
                mainDelay));
        }

        /// <summary>
        /// Works like the name overload but matches on _id, with the same first-match and null
        /// behaviour.
        /// </summary>
        public void PlayTweenersGroup(int idGroup, float mainDelay = 0.0f)
        {
            StartCoroutine(MainDelay(
                _allTweneers.Find(group => group._id == idGroup)._tweeners,
                mainDelay));
        }

        IEnumerator MainDelay(Tweener[] tweeners, float mainDelay)
        {
            yield return new WaitForSeconds(mainDelay);
            TweenersPlayer(tweeners);
        }

        private void TweenersPlayer(Tweener[] tweeners)
        {
            foreach (var item in tweeners)
            {
                // Disabled first so the curve, timing and start factor are in place before Play
                // enables it again.
                item._tweener.enabled = false;
                item._tweener.animationCurve = item._curve;
                item._tweener.style = item._style;
                item._tweener.duration = item._duration;
                item._tweener.delay = item._delay;
                // Puts the tween at the start of its travel: factor 0 when playing forward, 1 when
                // playing in reverse.
                item._tweener.tweenFactor = item._directionFwd ? 0.0f : 1.0f;
                item._tweener.Play(item._directionFwd);
                // -1, the default, means no sound; any other value is passed on as the clip
                // number.
                if (item._soundEffect > -1)
                {
                    StartCoroutine(PlayOneShot(item._tweener.delay, item._soundEffect));
                }
            }
        }

        /// <summary>
        /// Waits the tweener's delay so the clip sounds when that tweener begins to move.
        /// </summary>
        IEnumerator PlayOneShot(float delay, int numberClip)
        {
            yield return new WaitForSeconds(delay);
            SoundController.Instance.PlayOneShotClip(0, numberClip);
        }

        [Serializable]
        public class TweenerGroup
        {
            [LabelText("Название группы твинеров"), SuffixLabel("_name", Overlay = true)]
            public string _name;
            [LabelText("Индекс группы твинеров"), SuffixLabel("_id", Overlay = true)]
            public int _id;
            [LabelText("Группа твинеров")]
            public Tweener[] _tweeners;
        }

        [Serializable]
        public class Tweener
        {
            [LabelText("Твиннер")]
            public UITweener _tweener;
            [HorizontalGroup("Split", 0.33f, LabelWidth = 90f)]
            [LabelText("Кривая"), BoxGroup("Split/Анимайция")]
            public AnimationCurve _curve;
            [LabelText("Стиль"), BoxGroup("Split/Анимайция")]
            public UITweener.Style _style;
            [LabelText("Длина"), BoxGroup("Split/Время")]
            public float _duration;
            [LabelText("Задержка"), BoxGroup("Split/Время")]
            public float _delay;
            [LabelText("Направление"), BoxGroup("Split/Флаги")]
            public bool _directionFwd = true;
            [LabelText("Аудиоклип"), BoxGroup("Split/Флаги")]
            public int _soundEffect = -1;
        }
    }
}
