using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Bursts pooled puff particles outward from evenly spaced points around a rectangle's perimeter,
/// one after another.
/// </summary>
public class PuffController : CustomEffectController
{
    [Header("References")]
    [SerializeField] protected RectTransform _puffParticlePrefab;
    [SerializeField] protected RectTransform _particleParent;
    [SerializeField] protected RectTransform _instantiationRect;
    [SerializeField] protected Canvas _canvasPuffs;

    [Header("Settings")]
    [SerializeField] protected int _puffParticleCountHigh;
    [SerializeField] protected int _puffParticleCountLow;
    [SerializeField] protected float _timeBetweenEachParticle;
    [SerializeField] protected float _minLifetime;
    [SerializeField] protected float _maxLifetime;
    [SerializeField] protected float _minMoveDistance;
    [SerializeField] protected float _maxMoveDistance;
    [SerializeField] protected Ease _moveEase;
    [SerializeField] protected Ease _fadeEase;
    [SerializeField] protected float _scaleInTimePercentOfLifetime;
    [SerializeField] protected Ease _scaleInEase;

    protected int _puffParticleCount;

    protected float _currentTime;

    // Calculations for positions along the instantiation rect
    protected float _perimeter;
    protected float _intervalLength;
    protected float _topEdgeProgressValue;
    protected float _rightEdgeProgressValue;
    protected float _bottomEdgeProgressValue;
    protected float _leftEdgeProgressValue;
    protected Vector2 _instantiationPerimeterTopLeftCorner;

    protected ObjectPool _poolParticles;

    protected Sequence _tweenSequence;

    // Function called by Monobehaviour
    public void Awake()
    {
        // Setup particle count
        _puffParticleCount = _puffParticleCountHigh;
        // Cast connections use the lower particle count; the pool is sized from whichever count is
        // chosen, so it is fixed after Awake.
        if(SOLBEZO.GetActiveConnectionType() == SOLBEZOConnectionType.Cast)
        {
            _puffParticleCount = _puffParticleCountLow;
        }

        // Create the particle pool
        _poolParticles = new ObjectPool(_puffParticlePrefab.GetComponent<PoolableComponent>(), _particleParent, _puffParticleCount);
    }

    // Inherited from CustomEffectController
    public override void Play()
    {
        // Created before the loop because each particle inserts its own sequence into this one.
        _tweenSequence = DOTween.Sequence();

        // Reset the current time
        _currentTime = 0f;

        // Caching data for positions along the rect we're instantiating in
        _instantiationPerimeterTopLeftCorner = _instantiationRect.GetAdjustedAnchoredPosition(_particleParent);
        // Shifts from the rect's center to its top left corner, which assumes a centered pivot.
        _instantiationPerimeterTopLeftCorner.x -= _instantiationRect.rect.width / 2f;
        _instantiationPerimeterTopLeftCorner.y += _instantiationRect.rect.height / 2f;

        // Caching data for where each edge ends along the "perimeter" progress value
        _topEdgeProgressValue = _instantiationRect.rect.width;
        // Cumulative edge ends going clockwise; for a 200 by 100 rect: top 200, right 300, bottom
        // 500, left 600.
        _rightEdgeProgressValue = _topEdgeProgressValue + _instantiationRect.rect.height;
        _bottomEdgeProgressValue = _rightEdgeProgressValue + _instantiationRect.rect.width;
        _leftEdgeProgressValue = _bottomEdgeProgressValue + _instantiationRect.rect.height;

        // Caching perimeter length
        _perimeter = (_instantiationRect.rect.width * 2f) + (_instantiationRect.rect.height * 2f);
        
        // calculate the interval length between particles
        _intervalLength = _perimeter / _puffParticleCount;

        // enable canvas
        if(_canvasPuffs)
        {
            _canvasPuffs.enabled = true;
            // Disabled half a second after the longest lifetime, even though later particles start
            // staggered and may still be visible.
            _tweenSequence.InsertCallback(_maxLifetime + 0.5f, TryDisableCanvas);
        }

        // Iterate through the number of particles we need
        for(int i = 0; i < _puffParticleCount; i++)
        {
            // Get the particle
            PoolableComponent particle = _poolParticles.TryGetObj();
            // An exhausted pool yields null and that particle is skipped, but the start time still
            // advances only for particles that were created.
            if(particle != null)
            {
                // Activate
                particle.gameObject.SetActive(true);

                // Get the particle's rect transform
                RectTransform particleRectTransform = particle.GetComponent<RectTransform>();

                // Set the position of this particle relative to the perimeter of the instantiation area
                particleRectTransform.anchoredPosition = GetPosAlongRect((float)i / (float)_puffParticleCount);
                
                // Do the particle's animation
                AnimatePuffParticle(particleRectTransform);
            }
        }
    }

    // Inherited from CustomEffectController
    public override void Reset()
    {
        // Return all particles
        _poolParticles.DisableAll();

        // Reset the seq + time
        _tweenSequence.Kill();
        // Reset clears the start time so the next Play staggers from zero again.
        _currentTime = 0f;
    }

    // Inherited from CustomEffectController
    public override void Stop()
    {
        _tweenSequence.Pause();
    }

    // Get the position of a single particle along the rect via a completion percentage of the entire rect
    protected Vector2 GetPosAlongRect(float completionPercentage)
    {
        // Progress past the last edge falls through and returns the corner itself.
        Vector2 posOnRect = _instantiationPerimeterTopLeftCorner;     

        // Get the progress it's made along the "perimeter"
        float perimeterProgress = completionPercentage * _perimeter;

        // Calculate the position relative to the top left corner of the instantiation rect, going clockwise
        // So then each particle will start in a straight line matching the shape of the rect
        if(perimeterProgress <= _topEdgeProgressValue)
        {
            // Progress along the top edge
            posOnRect.x += perimeterProgress;
        }
        else if(perimeterProgress <= _rightEdgeProgressValue)
        {
            // Full top edge
            posOnRect.x += _instantiationRect.rect.width;

            // Progress down the right edge
            posOnRect.y -= perimeterProgress - _topEdgeProgressValue;
        }
        else if(perimeterProgress <= _bottomEdgeProgressValue)
        {
            // Progress along the bottom edge
            posOnRect.x += _instantiationRect.rect.width - (perimeterProgress - _rightEdgeProgressValue);

            // Full right edge
            posOnRect.y -= _instantiationRect.rect.height;
        }
        else if(perimeterProgress <= _leftEdgeProgressValue)
        {
            // Only progress along left edge
            posOnRect.y -= _instantiationRect.rect.height - (perimeterProgress - _bottomEdgeProgressValue);
        }

        // Return the position calculation
        return posOnRect;
    }

    // Animate a single puff particle
    protected void AnimatePuffParticle(RectTransform puffParticle)
    {
        // Create the animation sequence
        Sequence tweenSequence = DOTween.Sequence();

        // Randomize the lifetime
        float randomLifetime = Random.Range(_minLifetime, _maxLifetime);

        // Randomize the distance
        float randomDistance = Random.Range(_minMoveDistance, _maxMoveDistance);

        // Calculate the direction - start at the position of the puff particle, subtract the instantiation rect pos
        Vector2 relativeEndPos = puffParticle.anchoredPosition - _instantiationRect.GetAdjustedAnchoredPosition(puffParticle);

        // Normalize the direction and times it by the distance to get a direction vector
        relativeEndPos = relativeEndPos.normalized * randomDistance;

        // Anim in the position
        tweenSequence.Join(puffParticle.DOAnchorPos(relativeEndPos, randomLifetime, false).SetRelative().SetEase(_moveEase));

        // Get the image component
        Image puffImage = puffParticle.GetComponentInChildren<Image>();
        // Without an image the particle only moves; no fade or scale-in is applied.
        if(puffImage != null)
        {
            // Set the initial alpha to full
            puffImage.color = new Color(puffImage.color.r, puffImage.color.g, puffImage.color.b, 1f);

            // Lerp the alpha value down to 0
            tweenSequence.Join(puffImage.DOFade(0f, randomLifetime).SetEase(_fadeEase));

            // The time to scale up the image to full size during its lifetime
            float scaleUpTime = randomLifetime * _scaleInTimePercentOfLifetime;

            // Set the scale of the image to 0
            puffImage.rectTransform.localScale = Vector3.zero;

            // Lerp the image scale up to normal
            tweenSequence.Join(puffImage.rectTransform.DOScale(Vector3.one, scaleUpTime).SetEase(_scaleInEase));
        }

        // Get the poolable component
        PoolableComponent poolableComponent = puffParticle.GetComponent<PoolableComponent>();
        if(poolableComponent != null)
        {
            // Set the poolable components lifetime so this pool object will return eventually
            poolableComponent.Lifetime = randomLifetime;
        }

        // Insert this puff's sequence at the time we want it to start
        _tweenSequence.Insert(_currentTime, tweenSequence);

        // Iterate the time
        _currentTime += _timeBetweenEachParticle;
    }

    // Disable the canvas for this set of particles
    protected void TryDisableCanvas()
    {
        if(_canvasPuffs != null)
        {
            _canvasPuffs.enabled = false;
        }
    }
}
