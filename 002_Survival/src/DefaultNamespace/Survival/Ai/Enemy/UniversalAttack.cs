/*
 * Base attack component for an enemy, in which the attack hooks are empty methods. The shared part
 * pauses and resumes by setting the Animator speed, starts trigger animations with a stored end
 * callback, and plays one-shot sounds. Stop is permanent in this class and suppresses new
 * animations, end callbacks and sounds, while pause suppresses only sounds.
 */
using System;
using Construct.Model;
using DefaultNamespace.Survival.Ai.Enemy.Interfaces;
using Survival.Ai.Enemy.Interfaces;
using UnityEngine;

namespace DefaultNamespace.Survival.Ai.Enemy
{
    public class UniversalAttack : MonoBehaviour, IEnemyAttack, IEnemyAct
    {
        private Action _endAnimation;
        private Animator _animator;
        private AudioSource _audio;
        private string _uid;
        protected bool _isPause;
        protected bool _isStop;

        public void Listen()
        {
        }

        public void Unlisten()
        {
        }

        public void Stop()
        {
            _isStop = true;
        }

        /// <summary>
        /// The flag makes repeated calls harmless. Resume restores speed 1, not any earlier speed.
        /// </summary>
        public void Pause()
        {
            if (_isPause) return;
            Animator animator = GetAnimator();
            if (animator != null)
            {
                animator.speed = 0;
            }

            _isPause = true;
        }

        public void Resume()
        {
            if (!_isPause) return;
            Animator animator = GetAnimator();
            if (animator != null)
            {
                animator.speed = 1;
            }

            _isPause = false;
        }

        public virtual void MeleeAttack(params string[] parameters)
        {
        }

        public ConstructionInstance GetNearObject()
        {
            return null;
        }

        public void StartTimerForNextAttack()
        {
        }

        public void SetUid(string uid)
        {
            _uid = uid;
        }

        /// <summary>
        /// Only the latest callback is kept. It is stored even when there is no Animator, and it
        /// runs only when EndAnimation is called.
        /// </summary>
        public void StartAnimation(string trigger, Action endAnimation = null)
        {
            if (_isStop) return;

            _endAnimation = endAnimation;
            Animator animator = GetAnimator();

            if (animator != null)
            {
                animator.SetTrigger(trigger);
            }
        }

        protected void EndAnimation()
        {
            if (_endAnimation != null && !_isStop) _endAnimation();
        }

        public void StartAnimation(int index, Action endAnimation = null)
        {
        }

        /// <summary>
        /// Finds the Animator once and caches it. The this != null check uses Unity's overloaded
        /// equality, so a destroyed component skips GetComponent and returns whatever was cached.
        /// </summary>
        protected Animator GetAnimator()
        {
            if (_animator == null && this != null && gameObject != null)
            {
                _animator = GetComponent<Animator>();
            }

            return _animator;
        }

        /// <summary>
        /// The AudioSource is looked up once and then reused.
        /// </summary>
        protected void PlaySound(AudioClip clip)
        {
            if (_isPause || _isStop) return;
            if (_audio == null)
            {
                _audio = GetComponent<AudioSource>();
            }

            _audio.PlayOneShot(clip);
        }
    }
}
