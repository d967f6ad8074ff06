/*
 * Calls a static Java method on an Android class through Unity's Java bridge, passing no arguments
 * and using no result.
 */
using UnityEngine;
using BrataRen.Framework.Utils;

namespace BrataRen.Framework.Services.Advertising
{
    public class FacebookTestUtil
    {
		
		public static void ToggleFacebookTestMode()
		{
			// The class is looked up by its full Java name, so it must be present in the Android
			// build.
			var cls = new AndroidJavaClass("com.brataren.framework.ads.FacebookUtil");
            cls.CallStatic("toogleTestMode");
		}
    }
}
