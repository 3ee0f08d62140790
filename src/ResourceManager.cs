using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// AssetBundle을 로드하여 관리하는 ResourceManager Class.
/// </summary>
public class ResourceManager
{
	/// <summary>
	/// Lazy singleton; the null check and the creation are not locked.
	/// </summary>
	static ResourceManager m_Instance = null;
	public static ResourceManager Instance
    {
        get
        {
			if( m_Instance == null ) m_Instance = new ResourceManager();
            return m_Instance;
        }
    }
	ResourceManager() {}

    //addtional variable
    private Sprite m_profileDefault = null;
	/// <summary>
	/// Keyed by the same path LoadResource takes, so a registered bundle wins over the Resources
	/// folder for that path.
	/// </summary>
	private Dictionary<string, AssetBundleInfo> m_assetBundleList = new Dictionary<string, AssetBundleInfo>();

	class AssetBundleInfo
	{
		public string url;
		public int version;
		public AssetBundle assetBundle = null;

		public AssetBundleInfo()
		{
		}
	}

    /// <summary>
    /// Profile Default Image.
    /// </summary>
    /// <value>The profile default.</value>
    public Sprite ProfileDefault
    {
        get
        {
            // Cached after the first successful load; a null result is retried on the next access.
            if (m_profileDefault == null) m_profileDefault = Instance.LoadResource("Atlases/Friend/iconDefault", typeof(Sprite)) as Sprite;
            return m_profileDefault;
        }
    }

    /// <summary>
    /// Unload AssetBundles.
    /// </summary>
	public void UnloadAssetBundles()
	{
		foreach (var info in m_assetBundleList)
		{
			// Unload(true) also destroys objects already loaded from each bundle, so sprites
			// handed out earlier stop being usable.
			info.Value.assetBundle.Unload(true);
		}
		m_assetBundleList.Clear();
	}

    /// <summary>
    /// Add AssetBundle.
    /// </summary>
    /// <param name="path">Path.</param>
    /// <param name="url">URL.</param>
    /// <param name="version">Version.</param>
    /// <param name="assetBundle">Asset Bundle.</param>
	public void AddAssetBundleList( string path, string url, int version, AssetBundle assetBundle )
	{
		// A repeated path updates the existing entry in place, keeping one entry per path.
		if ( m_assetBundleList.ContainsKey( path ) )
		{
			m_assetBundleList[path].url = url;
			m_assetBundleList[path].version = version;
			m_assetBundleList[path].assetBundle = assetBundle;
			return;
		}
		AssetBundleInfo abInfo = new AssetBundleInfo();
		abInfo.url = url;
		abInfo.version = version;
		abInfo.assetBundle = assetBundle;
		m_assetBundleList.Add(path, abInfo);
	}

    /// <summary>
    /// Get AssetBundel List.
    /// </summary>
    /// <returns>Count.</returns>
	public int GetAssetBundleListCount()
	{
		return m_assetBundleList.Count;
	}

    /// <summary>
    /// Load Resource.
    /// </summary>
    /// <returns>Inherited from UnityEngine.Object.</returns>
    /// <param name="path">Path.</param>
    /// <param name="systemTypeInstance">System type instance.</param>
	public Object LoadResource( string path, System.Type systemTypeInstance )
	{
		if ( m_assetBundleList.ContainsKey( path ) )
		{
			AssetBundleInfo abInfo = m_assetBundleList[path];
			// A bundle hit returns the bundle's main asset and ignores systemTypeInstance.
			return abInfo.assetBundle.mainAsset;
        }
        else
        {
            return Resources.Load(path, systemTypeInstance);
        }
    }
}
