/*
 * Drives a set of launchers in repeated bursts. StartLaunching, which Start calls when _autoLaunch
 * is set, runs a loop that starts a separate burst coroutine every _timeBetweeenBursts seconds, so
 * bursts overlap when one lasts longer than that gap. Each burst plays one launch sound and picks
 * a count. It then fires every launcher that many times, with _timeWithinBursts between volleys,
 * and suppresses each launcher's own sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PartyBallLauncherController : RectTransformBehaviour
{
    [Header("Auto Launch Settings")]
    [SerializeField] protected bool _usePredeterminedFirstBurstCount;
    [SerializeField] protected int _predeterminedFirstBurstCount;

    [SerializeField] protected bool _autoLaunch;
    [SerializeField] protected List<int> _possibleBurstCounts;
    [SerializeField] protected float _timeBetweeenBursts;
    [SerializeField] protected float _timeWithinBursts;

    protected bool _launching;

    protected bool _firstBurst;

    [Header("References")]
    [SerializeField] protected List<PartyBallLauncher> _partyBallLaunchers = new List<PartyBallLauncher>();

    private void Start()
    {
        if (_autoLaunch)
        {
            StartLaunching();
        }
    }

    public void StartLaunching()
    {
        // Each call starts another loop coroutine, so calling this twice doubles the bursts.
        _launching = true;
        _firstBurst = true;
        StartCoroutine(DoAutoLaunchSequence());
    }

    protected IEnumerator DoAutoLaunchSequence()
    {
        while (_launching)
        {
            StartCoroutine(DoBurst());
            yield return new WaitForSeconds(_timeBetweeenBursts);
        }
    }
    protected IEnumerator DoBurst()
    {
        AudioManager.Singleton().passPurchase.FireLauncher();

        // The list must be non-empty, because it is indexed before the first-burst override; the
        // exclusive upper bound lets any index be picked.
        int burstCount = _possibleBurstCounts[Random.Range(0, _possibleBurstCounts.Count)];

        // The predetermined count applies only to the first burst after StartLaunching resets
        // _firstBurst.
        if (_firstBurst)
        {
            _firstBurst = false;
            if (_usePredeterminedFirstBurstCount)
            {
                burstCount = _predeterminedFirstBurstCount;
            }
        }

        for (int i = 0; i < burstCount; ++i)
        {
            for (int j = 0; j < _partyBallLaunchers.Count; ++j)
            {
                _partyBallLaunchers[j].LaunchPartyBall(false);
            }
            yield return new WaitForSeconds(_timeWithinBursts);
        }
    }

    private void OnDestroy()
    {
        // This ends both the loop and any bursts still running.
        StopAllCoroutines();
    }
}
