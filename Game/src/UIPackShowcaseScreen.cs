/*
 * Spawns one trivia-pack button for every available pack ID, plus the random-pack template's ID,
 * and animates each in two mirrored rows. Even list indices go to the top row and odd ones to the
 * bottom. Each button starts beyond its row edge, tilted. After a per-row delay it falls onto the
 * row and straightens, while already scrolling linearly toward its row's despawn X. It destroys
 * itself when the scroll ends. Pairs of packs share a row index, so the top and bottom packs of a
 * column appear together and columns follow at _spawnDelayInterval steps.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class UIPackShowcaseScreen : UIScreen
{
   [Header("Pack Showcase Settings (UIPackShowcaseScreen)")]
   [SerializeField] protected PackSelectButton _packButtonPrefab;
   [SerializeField] protected RectTransform _packParent;
   [SerializeField] protected RectTransform _packSpawnTop;
   [SerializeField] protected RectTransform _packSpawnBottom;
   [SerializeField] protected RectTransform _packDespawnTop;
   [SerializeField] protected RectTransform _packDespawnBottom;
   [SerializeField] protected DOTweenValues _spawnCenteringValues;
   [SerializeField] protected float _spawnDistance = 200f;
   [SerializeField] protected float _spawnRotation = 38f;
   [SerializeField] protected float _dropPreDelay = 0.5f;
   [SerializeField] protected float _spawnDelayInterval;
   [SerializeField] protected float _totalScrollTime;

   /// <summary>
   /// Spawn order of packs; the list index decides the row and the delay, and the random-pack
   /// template ID is always last.
   /// </summary>
   protected List<int> _packIDs;

   public override void EnterScreen(ScreenFlowState screenFlowState)
   {
      base.EnterScreen(screenFlowState);

      _packIDs = new List<int>();
      _packIDs.AddRange(PackAvailabilityManager.Singleton().GetAllPackIDs());
      _packIDs.Add(TriviaPackDatabase.Singleton().randomPackArtTemplate.packID);

      TriggerPackAnimation();
   }

   protected void TriggerPackAnimation()
   {
      for (int i = 0; i < _packIDs.Count; i++)
         AddPackButton(_packIDs[i], i);
   }

   protected PackSelectButton AddPackButton(int packID, int packIndex)
   {
      // The random template's ID resolves to the template object itself; any other ID is looked up
      // by GetTriviaPackWithID.
      TriviaPack triviaPack = packID == TriviaPackDatabase.Singleton().randomPackArtTemplate.packID ? TriviaPackDatabase.Singleton().randomPackArtTemplate : TriviaPackDatabase.Singleton().GetTriviaPackWithID(packID);

      if (triviaPack == null)
      {
         Debug.LogError("Could not find pack with id " + packID);
         // Later packs keep their own indices, so an unknown ID leaves an empty slot in the
         // stagger rather than closing it up.
         return null;
      }

      Vector2 spawnPos;
      Vector3 spawnAngle;
      float centerYPosition;
      float despawnXPosition;
      int rowIndex;

      // Example: index 4 goes to the top row with rowIndex 2, and index 5 goes to the bottom row
      // with rowIndex 2, so both use the same delay.
      if (packIndex % 2 == 0)
      {
         // Top packs start _spawnDistance above the top anchor at +_spawnRotation; bottom packs
         // mirror this below the bottom anchor at -_spawnRotation.
         spawnPos = new Vector2(_packSpawnTop.anchoredPosition.x, _packSpawnTop.anchoredPosition.y + _spawnDistance);
         rowIndex = packIndex / 2;
         centerYPosition = _packSpawnTop.anchoredPosition.y;
         despawnXPosition = _packDespawnTop.anchoredPosition.x;
         spawnAngle = new Vector3(0, 0, _spawnRotation);
      }
      else
      {
         spawnPos = new Vector2(_packSpawnBottom.anchoredPosition.x, _packSpawnBottom.anchoredPosition.y - _spawnDistance);
         rowIndex = (packIndex - 1) / 2;
         centerYPosition = _packSpawnBottom.anchoredPosition.y;
         despawnXPosition = _packDespawnBottom.anchoredPosition.x;
         spawnAngle = new Vector3(0, 0, -_spawnRotation);
      }

      PackSelectButton packButton = Instantiate(_packButtonPrefab, _packParent, false);
      packButton.SetPackButtonVisuals(triviaPack, false, false);
      packButton.rectTransform.anchoredPosition = spawnPos;
      packButton.rectTransform.eulerAngles = spawnAngle;

      // Example: rowIndex 3 with an interval of 0.4 starts the scroll at 1.2 s and the drop and
      // straightening at 1.2 s + _dropPreDelay.
      var delay = rowIndex * _spawnDelayInterval;
      packButton.rectTransform.DOAnchorPosY(centerYPosition, _spawnCenteringValues).SetDelay(delay + _dropPreDelay);
      packButton.rectTransform.DORotate(Vector3.zero, _spawnCenteringValues.duration).SetEase(_spawnCenteringValues.ease).SetDelay(delay + _dropPreDelay);
      // The scroll skips _dropPreDelay, so a pack is already moving sideways while it waits to
      // drop. Each button exists for delay + _totalScrollTime before Destroy.
      packButton.rectTransform.DOAnchorPosX(despawnXPosition, _totalScrollTime).SetEase(Ease.Linear).SetDelay(delay).OnComplete(() => Destroy(packButton.gameObject));

      return packButton;
   }
}
