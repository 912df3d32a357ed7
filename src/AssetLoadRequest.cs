/*
 * Wraps Unity's Resources loading as an async job: the base type keeps the resource path and
 * whether loading should happen at once, and the resource variant picks Resources.Load or
 * Resources.LoadAsync in StartJob. The done and result properties then read either the stored
 * asset and flag or the pending ResourceRequest, so in the non-immediate mode StartJob has to run
 * before either is read.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System;

namespace Vellatix
{
    public abstract class AssetLoadRequest<T> : AsyncJob<T> where T : UnityEngine.Object
    {
        public readonly string path;
        public readonly bool immediate;

        public AssetLoadRequest(string path, bool immediate)
        {
            this.path = path;
            this.immediate = immediate;
        }
    }

    public class ResourceLoadRequest<T> : AssetLoadRequest<T> where T : UnityEngine.Object
    {
        ResourceRequest _request;
        T _asset;
        bool _done;

        public ResourceLoadRequest(string path, bool immediate) : base(path, immediate) { }

        public override bool done
        {
            get
            {
                return immediate ? _done : _request.isDone;
            }
        }

        public override T result
        {
            get
            {
                return immediate ? _asset : (T) _request.asset;
            }
        }

        public override bool StartJob()
        {
            if (immediate)
            {
                _asset = Resources.Load<T>(path);
                _done = true;
            }
            else
            {
                _request = Resources.LoadAsync<T>(path);
            }
            return true;
        }
    }
}
