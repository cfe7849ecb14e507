// Stand-in for Unity's Addressables (UnityEngine.AddressableAssets, UnityEngine.ResourceManagement):
// a catalogue of key to asset that the scene fills; a load is done on the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.ResourceManagement;

namespace UnityEngine.ResourceManagement
{
    public interface IAsyncOperation<TObject> : IEnumerator
    {
        TObject Result { get; }
        event Action<IAsyncOperation<TObject>> Completed;
    }
}

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        static Dictionary<string, object> catalogue;
        public static Dictionary<string, object> Catalogue => catalogue ??= new Dictionary<string, object>();

        public static IAsyncOperation<TObject> LoadAsset<TObject>(string key)
        {
            var operation = new LoadOperation<TObject>();
            Engine.NextFrame(() =>
            {
                // A missing key only logs here and completes with the default value, whereas
                // Addressables marks the operation as failed.
                if (!Catalogue.TryGetValue(key, out var asset)) Debug.LogError("Addressables: no asset for key " + key);
                operation.Finish(asset is TObject result ? result : default);
            });
            return operation;
        }

        public static void ReleaseAsset(object asset)
        {
            // This stub only logs; Addressables also releases its reference to the asset.
            Debug.Log("Addressables: released " + (asset as Object)?.name);
        }

        class LoadOperation<TObject> : IAsyncOperation<TObject>
        {
            Action<IAsyncOperation<TObject>> completed;
            public bool IsDone { get; private set; }
            public TObject Result { get; private set; }
            public object Current => null;

            public event Action<IAsyncOperation<TObject>> Completed
            {
                add
                {
                    if (IsDone) value(this);
                    else completed += value;
                }
                remove => completed -= value;
            }

            internal void Finish(TObject result)
            {
                Result = result;
                IsDone = true;
                completed?.Invoke(this);
            }

            public bool MoveNext() => !IsDone;
            public void Reset() { }
        }
    }

    public class AssetReference
    {
        public string RuntimeKey { get; set; }

        public AssetReference() { }
        public AssetReference(string key) { RuntimeKey = key; }

        public IAsyncOperation<TObject> LoadAsset<TObject>() => Addressables.LoadAsset<TObject>(RuntimeKey);
    }

    public class AssetReferenceT<TObject> : AssetReference { }
}
