/*
 * Relays the milestones of a screen transition animation. When the start animation completes,
 * listeners learn the old UI can be destroyed. When the end animation completes, they are told to
 * start the next screen and the transition object destroys itself. Bail sets a flag that silences
 * both callbacks and the self-destroy, and it turns off automatic finishing.
 */
using UnityEngine;

public class UITransition : RectTransformBehaviour
    {
        public System.Action OnReadyToDestroyUI = () => { };
        public System.Action OnReadyToStartNextScreen = () => { };
    
        /// <summary>
        /// Only Bail sets this, and nothing in this class clears it, so a bailed transition stays
        /// inert for the rest of its life.
        /// </summary>
        protected bool _bailing = false;
        public bool bailing { get { return _bailing; } }

        public bool finishTransitionAutomatically = true;

        public virtual void TransitionStartAnimationComplete()
        {
            if (DebugConfig.Singleton().GetLogScreenFlowStateMachine())
            {
                Debug.Log("Screen Transition StartAnimationComplete, _bailing = " + _bailing);
            }

            if (!_bailing)
            {
                OnReadyToDestroyUI();
            }
        }

        public virtual void TransitionEndAnimationComplete() 
        {
            if (DebugConfig.Singleton().GetLogScreenFlowStateMachine())
            {
                Debug.Log("Screen Transition EndAnimationComplete, _bailing = " + _bailing);
            }

            if (!_bailing)
            {
                // The callback runs before Destroy so listeners act while this object still
                // exists.
                OnReadyToStartNextScreen();
                Destroy(this.gameObject);
            }
        }

        public virtual void StartEndingTransition()
        {
            if (DebugConfig.Singleton().GetLogScreenFlowStateMachine())
            {
                Debug.Log("Screen Transition StartEndingTransition, _bailing = " + _bailing);
            }

            if (_bailing)
            {
                return;
            }
        }

        public virtual void Bail()
        {
            if (DebugConfig.Singleton().GetLogScreenFlowStateMachine())
            {
                Debug.Log("Screen Transition Bail");
            }

            _bailing = true;
            finishTransitionAutomatically = false;
        }

        public virtual void FitToScreen()
        {

        }

        public UITransition() : base() { }
    }
