/*
 * Animates a pooled UI particle toward a target found by name, then despawns it. MoveToTarget
 * flies the particle straight to the target while halving its scale. MoveAndScaleToCenter waits,
 * moves the particle to the world origin while growing it, and then OnScaleToCenterFinish flies it
 * to the target while shrinking it by the same factor. Both paths end in OnCompleteScale, which
 * returns the object to the pool named by poolKeyName and runs the finish callback.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ParticleUI : MonoBehaviour
{
   public float timeMoveAnimation = 0.5f;
   public float timeScaleAnimation = 0.5f;
   public Ease easePositionAnimation = Ease.InBack;
   public Ease easeScaleAnimation = Ease.InQuint;

   public bool speedBased;

   public float timeScalingToCenter = 0.5f;
   public float maximumScaleToCenter = 4;
   public float scaleToCenterDelay = 0.5f;

   public Vector3 normalScale;

   public string targetName;
   public string poolKeyName;
   private Vector3 targetPosition;

   private Action myFinishCallback;

   private Transform _targetTransform;

   private void OnEnable()
   {
      // Resets the scale every time the object is reused from the pool.
      this.gameObject.transform.localScale = normalScale;
   }

   public Transform TargetTransform
   {
      get
      {
         // The name lookup runs once and its result is cached. A targetName that matches no object
         // fails here.
         if(_targetTransform == null)
         {
            _targetTransform = GameObject.Find(targetName).transform;
         }
         return _targetTransform;
      }
   }

   public void MoveToTarget()
   {
      this.gameObject.transform.localScale = normalScale;
      targetPosition = TargetTransform.position;
      
      this.gameObject.transform.DOMove(targetPosition, timeMoveAnimation).SetEase(easePositionAnimation).SetSpeedBased(speedBased);
      // Only the scale tween ends the animation. With equal durations, the move and the scale
      // finish together.
      this.gameObject.transform.DOScale(new Vector3(normalScale.x / 2f, normalScale.y / 2f, normalScale.z / 2f), timeScaleAnimation).SetEase(easeScaleAnimation).SetSpeedBased(speedBased).OnComplete(OnCompleteScale);
   }

   
   public void MoveAndScaleToCenter()
   {
      this.gameObject.transform.DOMove(Vector3.zero, timeScalingToCenter).SetEase(Ease.OutCubic).SetDelay(scaleToCenterDelay);
      this.gameObject.transform.DOScale(Vector3.one * maximumScaleToCenter, timeScalingToCenter).SetDelay(scaleToCenterDelay).SetEase(Ease.OutCubic).OnComplete(OnScaleToCenterFinish);
   }

   private void OnScaleToCenterFinish()
   {
      targetPosition = TargetTransform.position;
      this.gameObject.transform.DOMove(targetPosition, timeScalingToCenter).
         SetEase(Ease.InCubic);
      // Divides the current scale by maximumScaleToCenter. For example, with a maximum of 4, a
      // scale of 1 grows to 4 on the way to the centre and shrinks back to 1 at the target.
      this.gameObject.transform.DOScale(new Vector3(gameObject.transform.localScale.x / maximumScaleToCenter, gameObject.transform.localScale.y / maximumScaleToCenter 
         , gameObject.transform.localScale.z / maximumScaleToCenter), timeScalingToCenter).SetEase(Ease.InCubic).OnComplete(OnCompleteScale);
   }

   private void OnCompleteScale()
   {
      // The particle is deactivated and reset before it is despawned, and the callback runs only
      // after it is back in the pool.
      gameObject.SetActive(false);
      gameObject.transform.localScale = normalScale;
      PoolManager.Instance.Pools[poolKeyName].Despawn(this.gameObject);

      myFinishCallback?.Invoke();
   }

   public void SetFinishCallback(Action callback)
   {
      myFinishCallback = callback;
   }

   private void OnDisable() {
      // Kills any running tweens, so a particle disabled mid-flight does not keep moving when it
      // is reused.
      gameObject.transform.DOKill();
   }

}
