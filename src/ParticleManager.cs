/*
 * Spawns pooled particle objects from PoolManager by key, either in world space or parented under
 * a UI RectTransform. SpawnBunchOfParticles starts a coroutine that spawns one UI particle per
 * frame. Each particle is tweened with DOTween to a small offset and then handed to ParticleUI,
 * which flies it to its target. Only the first particle carries the completion callback. instance
 * is assigned in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System;

public class ParticleManager : MonoBehaviour
{

   public static ParticleManager instance;

   void Awake()
   {
      instance = this;
   }

   public void GenerateParticle( string particleKey)
   {
      // Places the particle at the world origin.
      GenerateParticle(particleKey, Vector3.zero);
   }

   public void GenerateParticle(string particleKey, Vector3 position)
   {
      // The object is moved after it is spawned; its rotation and scale are left as the pool
      // returns them.
      GameObject particleGO = PoolManager.Instance.GetPrefabPool(particleKey).Spawn();
      particleGO.transform.position = position;
   }

   public void GenerateParticle(string particleKey, Vector3 position, Vector3 scale)
   {
      GameObject particleGO = PoolManager.Instance.GetPrefabPool(particleKey).Spawn();
      particleGO.transform.position = position;
      particleGO.transform.localScale = scale;
   }

   public GameObject GenerateUIParticle(string particleKey, RectTransform transformReference,
      Vector3 position, bool fromWorldPosition, bool useLocal = false)
   {
      GameObject particleGO = PoolManager.Instance.GetPrefabPool(particleKey).Spawn(position, Quaternion.identity);
      Vector3 worldPositionUI = Vector3.zero;
      if (transformReference == null)
      {
         // When no parent is given, it falls back to a UI object looked up by name, so that object
         // must exist in the scene.
         transformReference = GameObject.Find("HomePageUI").GetComponent<RectTransform>();
      }
      
      if (fromWorldPosition)
      {
         // A world point is projected to the screen through the main camera and then back onto the
         // rect's plane, so the particle appears at the same screen spot inside the UI.
         Vector2 screenPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, position);
         RectTransformUtility.ScreenPointToWorldPointInRectangle(transformReference, screenPosition, Camera.main, out worldPositionUI);
      }
      else 
      {
         worldPositionUI = position;
      }

      // worldPositionStays is false, so the particle keeps its local values under the new parent.
      // Its position is set immediately after in either case.
      particleGO.transform.SetParent(transformReference.transform,false);
      // With useLocal, the computed point is treated as an offset inside the parent rather than as
      // a world position.
      if (useLocal)
         particleGO.transform.localPosition = worldPositionUI;
      else
         particleGO.transform.position = worldPositionUI;

      particleGO.SetActive(true);

      return particleGO;
   }


   public void SpawnBunchOfParticles(int amount, string particleKey, RectTransform transformReference,
      Vector3 spawnPosition, bool fromWorldPosition, bool useLocal = false, Action OnComplete = null, bool moveAndScaleToCenter = false)
   {
      StartCoroutine(SpawnBunchOfParticlesCoroutine(amount, particleKey, transformReference, 
         spawnPosition, fromWorldPosition, useLocal, OnComplete, moveAndScaleToCenter));
   }


   private IEnumerator SpawnBunchOfParticlesCoroutine(int amount, string particleKey, RectTransform transformReference,
      Vector3 position, bool fromWorldPosition, bool useLocal = false, Action OnComplete = null, bool moveAndScaleToCenter = false)
   {
      bool first = true;
      for (int i = 0; i < amount; i++)
      {
         Vector3 targetPosition;
         // Random position
         if (amount > 1)
            targetPosition = UnityEngine.Random.insideUnitCircle;
         else
            targetPosition = Vector3.zero;

         GameObject particleGO = GenerateUIParticle(particleKey, transformReference, position, fromWorldPosition, useLocal);
         // Targets are offset from where the particle was placed in UI space.
         targetPosition += particleGO.transform.position;

         ParticleUI particle = particleGO.GetComponent<ParticleUI>();
         // Set tween
         if (amount > 1)
         {
            if (moveAndScaleToCenter)
               particleGO.transform.DOMove(targetPosition, 0.5f).OnComplete(particle.MoveAndScaleToCenter);
            else
               particleGO.transform.DOMove(targetPosition, 0.5f).OnComplete(particle.MoveToTarget);
         }
         else 
         {
            if (moveAndScaleToCenter)
               particleGO.transform.DOMove(targetPosition, 0.01f).OnComplete(particle.MoveAndScaleToCenter);
            else
               particleGO.transform.DOMove(targetPosition, 0.01f).OnComplete(particle.MoveToTarget);
         }

         // Only the first iteration passes OnComplete. With amount 5, only particle 0 runs the
         // callback, when its flight ends. With amount 0, no particle spawns and the callback
         // never runs.
         particle.SetFinishCallback(first ? OnComplete : null);

         // Just one call to animation's callback
         first = false;
         // Waits one frame between spawns, so a bunch of n particles takes n frames to appear.
         yield return null;
      }
   }

}
