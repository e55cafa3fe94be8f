/*
 * Declares an empty component that requires an Animator on the same GameObject.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimationEventRelay : MonoBehaviour
{
}
