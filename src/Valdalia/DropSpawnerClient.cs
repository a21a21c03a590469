/*
 * Draws incoming supply drops on the client. Prepare subscribes to the alert event. Each alert
 * raises OnNeedSpawnDropMarker, spawns a scaled area marker and starts a coroutine. After the
 * alert time the coroutine plays a sound and tweens the marker down onto the drop point, then
 * destroys it. RemoveAllZone stops the stored coroutine and destroys every marker still listed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Zenject;
using Valdalia.Networking;

namespace Valdalia
{
    public class DropSpawnerClient : IDisposable
    {
        private const float ZoneDisappearTime = 2.5f;
        private const float SpawnAreaQuadSizeMultiplayer = 5f;

        private readonly DropClientAsset dropClientAsset;
        private readonly CoroutineHandler coroutineHandler;

        /// <summary>
        /// Holds only the most recently started zone coroutine.
        /// </summary>
        private IEnumerator dropZoneRoutine;

        public event Action<Vector3, float, float> OnNeedSpawnDropMarker;

        List<GameObject> dropZons = new List<GameObject>();

        private DropSpawnerClient(DropClientAsset dropSettings, CoroutineHandler coroutineHandler)
        {
            this.dropClientAsset = dropSettings;
            this.coroutineHandler = coroutineHandler;
        }

        public void Prepare()
        {
            GameCallbacksClient.OnDropAlertEvent += BRClientCallbacks_OnDropAlertEvent;
        }

        public void Dispose()
        {
            GameCallbacksClient.OnDropAlertEvent -= BRClientCallbacks_OnDropAlertEvent;
        }

        public void RemoveAllZone()
        {
            if(dropZoneRoutine != null)
            {
                coroutineHandler.StopCoroutine(dropZoneRoutine);
            }

            for(int i = dropZons.Count - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(dropZons[i]);
            }
            dropZons.Clear();
        }

        private void BRClientCallbacks_OnDropAlertEvent(Vector2 position, float time, float dropRadius, Vector2 dropPosition)
        {
            OnNeedSpawnDropMarker?.Invoke(position, time, dropRadius);
            GameObject spawnArea = UnityEngine.Object.Instantiate(dropClientAsset.SpawnArea, position, Quaternion.identity);
            // Uniform scale is the radius times 5; a radius of 4 gives 20.
            spawnArea.transform.localScale = Vector3.one * dropRadius * SpawnAreaQuadSizeMultiplayer;

            dropZons.Add(spawnArea);

            dropZoneRoutine = RemoveZone(spawnArea, time, dropPosition);
            coroutineHandler.StartCoroutine(dropZoneRoutine);
        }

        private IEnumerator RemoveZone(GameObject go, float time, Vector2 dropPosition)
        {
            yield return new WaitForSeconds(time);

            SoundManager.Instance.Play(SoundType.SFX.DropSpawn, go.transform);
            Sequence sequence = DOTween.Sequence();
            sequence.Append(go.transform.DOScale(Vector3.zero, ZoneDisappearTime));
            // Inserted at time 0, so the move runs alongside the 2.5-second shrink.
            sequence.Insert(0f, go.transform.DOMove(dropPosition, ZoneDisappearTime));
            sequence.OnComplete(() =>
            {
                // Removing the marker from the list before destroying it keeps RemoveAllZone from
                // destroying it a second time.
                dropZons.Remove(go);
                UnityEngine.Object.Destroy(go);
            });
        }
    }
}
