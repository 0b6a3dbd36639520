/*
 * Drives a Spine skeleton from an actor's state. It starts a looping idle clip and listens for the
 * actor's action changes to swap clips. Each frame it mirrors the skeleton from the actor's
 * horizontal orientation. The subscription made in Start is removed in OnDestroy.
 */
using UnityEngine;
using Spine.Unity;

namespace AnimationSystem
{
    [RequireComponent(typeof(SkeletonAnimationMulti))]
    public class SpineMultiController : MonoBehaviour
    {
        public Actor actor;

        public SkeletonAnimationMulti skeletonAnimator;

        bool flipX;

        private void Start()
        {
            skeletonAnimator.SetAnimation("idle", true);
            actor.OnActionChanged += ChangeAnimation;
        }

        private void OnEnabled()
        {

        }
        private void OnDestroy()
        {
            actor.OnActionChanged -= ChangeAnimation;
        }

        private void Update()
        {
            // A negative orientation mirrors the skeleton; zero or a positive value leaves it
            // unflipped.
            flipX = actor.HorizontalOrientation < 0;
            skeletonAnimator.SetFlipX(flipX);
        }

        void ChangeAnimation(CharacterAction action)
        {
            Debug.Log("Receiving event to change animation to: " + action);
            switch (action)
            {
                case CharacterAction.Idle:
                    skeletonAnimator.SetAnimation("idle", true);
                    break;
                case CharacterAction.Walk:
                    skeletonAnimator.SetAnimation("walk", true);
                    break;
                // Jump reuses the idle clip without looping; any action not listed keeps the
                // current clip playing.
                case CharacterAction.Jump:
                    skeletonAnimator.SetAnimation("idle", false);
                    break;
                default:
                    break;
            }
        }
    }
}
