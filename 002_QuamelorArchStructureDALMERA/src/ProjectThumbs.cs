/*
 * Loads a project's image files into textures in the background and hands them out afterwards. The
 * constructor starts a Unity coroutine on the given MonoBehaviour, so loading runs over later
 * frames. If that component's object is destroyed first, loading stops and the callback never
 * runs. Until the loader delivers, the getters see a placeholder array of nulls.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Quamelor.BaseDALMERA;
using UnityEngine;

namespace Quamelor.ArchStructureDALMERA
{
	public class ProjectThumbs
	{
        public bool GetHasImages()
        {
            // False while loading, because the placeholder holds nulls, and false when there are
            // no images.
            return LoadedImages.Length > 0
			       && LoadedImages[ 0 ] != null;
        }

        public Texture2D GetFirstImage()
        {
            // Throws on an empty array, so check GetHasImages first.
            return LoadedImages[ 0 ];
        }

        public Texture2D[] GetImages()
        {
            return LoadedImages;
        }

        protected Texture2D[] LoadedImages = new Texture2D[ 0 ];


        public ProjectThumbs( MonoBehaviour worldContextObject,
                              string        pathRootCache,
                              IProjectMetadata projectMetadata,
                              Delegates.Raise completeLoadingCallback,
                              bool          loadOnlyFirst = false )
        {
	        // Only GetPathsImages is read from projectMetadata, once, when loading starts.
	        worldContextObject.StartCoroutine( LoadImages( worldContextObject,
	                                                       pathRootCache,
	                                                       projectMetadata.GetPathsImages(),
	                                                       completeLoadingCallback,
	                                                       loadOnlyFirst ) );
        }
        protected IEnumerator LoadImages( MonoBehaviour worldContextObject,
                                          string        pathRootCache,
                                          string[]      pathsImages,
                                          Delegates.Raise completeLoadingCallback,
                                          bool          loadOnlyFirst )
        {
	        // For example, three paths with loadOnlyFirst give a one-slot array, and zero paths
	        // give an empty one; Take then keeps that many paths.
	        LoadedImages = new Texture2D[ loadOnlyFirst ? Mathf.Min( 1, pathsImages.Length ) : pathsImages.Length ];
	        string[] realPaths = pathsImages.Take( LoadedImages.Length ).ToArray();

	        yield return TextureHelper.LoadTexturesFromFiles_Async( worldContextObject,
	                                                                realPaths,
	                                                                ( values ) => { LoadedImages = values; } );

	        // Runs only after the load has finished, so the textures are in place when the
	        // callback fires.
	        completeLoadingCallback?.Invoke();
        }
    }
}
