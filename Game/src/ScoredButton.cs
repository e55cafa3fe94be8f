/*
 * A ResolveButton with no added behavior, kept as its own type.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScoredButton : ResolveButton
{
}
