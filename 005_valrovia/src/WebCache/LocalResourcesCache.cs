/*
 * Serves text assets bundled in Unity Resources as byte resources, answering only for names
 * registered beforehand.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net.Cache;
using System.IO;
using UnityEngine;
using Zenject;

namespace VALROVIA.WebCache
{
  /// <summary>
  /// Serves assets from Unity Resources; Register only records names and loads nothing, so the
  /// returned operation is done at once.
  /// </summary>
  public class LocalResourcesCache : ICachedResourceHandler, IResourceHandler
  {

    /// <summary>
    /// Only the keys matter: a name is known once Register adds it, and ClearCache forgets every
    /// name.
    /// </summary>
    private Dictionary<string, bool> resourceCache = new Dictionary<string, bool>();

    public void ClearCache()
    {
      resourceCache.Clear();
    }

    /// <summary>
    /// Returns null for a name that was never registered.
    /// </summary>
    public IResource GetResource(string uri)
    {
      IResource resource = null;
      if (resourceCache.ContainsKey(uri))
      {
        Resources.UnloadUnusedAssets();
        // The extension is stripped because Resources.Load takes paths without one; for example
        // "data/levels.json" loads "data/levels".
        resource = new Resource(Resources.Load<TextAsset>(uri.Replace(Path.GetExtension(uri), "")).bytes);
      }
      return resource;
    }

    /// <summary>
    /// Loads synchronously and yields the resource, or null, in a single step.
    /// </summary>
    public IEnumerator LoadResource(string uri)
    {
      yield return GetResource(uri);
    }

    public ResourceStatus GetResourceStatus(string uri)
    {
      if (resourceCache.ContainsKey(uri))
      {
        return ResourceStatus.Cached;
      }
      else
      {
        return ResourceStatus.NotRequested;
      }
    }

    public RegisterOperation Register(List<string> uris)
    {
      foreach (string uri in uris)
      {
        resourceCache[uri] = true;
      }
      return new RegisterOperation(uris.Count, true);
    }

    public class Resource : IResource
    {
      private byte[] bytes;

      public Resource(byte[] _data)
      {
        bytes = _data;
      }

      public byte[] Bytes
      {
        get
        {
          return bytes;
        }
      }
    }
  }
}
