using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BrataRen.Framework.Services.Advertising
{
	/// <summary>
	/// Ad unit I.d. store. This class should be used for handling application specific ad unit ids for all platforms
	/// and is platform aware before spitting them out. Normal platform aware handing, the store will try and save an ad unit id
	/// </summary>
	public class AdUnitIDStore<TUnitIDType>
	{	
		/// <summary>
		/// Screens with a diagonal over 6 inches count as tablets; exactly 6.0 is not a tablet.
		/// </summary>
		private const float tabletDiagonalInchesLimit = 6.0f;

		/// <summary>
		/// Computed once per closed generic type and kept for the rest of the session, since screen
		/// size is not expected to change.
		/// </summary>
		private static bool? _isTabletCache;

		/// <summary>
		/// Returns wether or not this device meets the tablet profile
		/// </summary>
		/// <value><c>true</c> if this instance is tablet; otherwise, <c>false</c>.</value>
		public static bool IsTablet
		{
			get
			{
				if (_isTabletCache == null) 
				{
					_isTabletCache = DeviceDiagonalSizeInInches ()> tabletDiagonalInchesLimit;

					if (_isTabletCache.Value) 
					{
						Debug.Log ("[AdUnitIDStore] We are tablet!");
					} 
					else 
					{
						Debug.Log ("[AdUnitIDStore] We are not a tablet!");
					}
				}

				return _isTabletCache.Value;
			}
		}

		private static float DeviceDiagonalSizeInInches ()
		{
			// Example: 1080x1920 pixels at 480 dpi gives 2.25 by 4 inches, a diagonal of about
			// 4.59 inches, so not a tablet.
			float deviceWidth = Screen.width / Screen.dpi;
			float deviceHeight = Screen.height / Screen.dpi;
			float diagonalInches = Mathf.Sqrt (Mathf.Pow (deviceWidth, 2) + Mathf.Pow (deviceHeight, 2));
			Debug.Log ("[AdUnitIdStore] Screen DPI: " + Screen.dpi + ", WxH: " + Screen.width + "x" + Screen.height);
			Debug.Log ("[AdUnitIdStore] Screen DP: Width: " + Screen.width * 160d / Screen.dpi);
			Debug.Log ("[AdUnitIdStore] Device diagonal inches: " + diagonalInches);
			Debug.Log ("[AdUnitIdStore] Canvas Width: " + GetCanvasWidth ());
			return diagonalInches;
		}
		private static double GetCanvasWidth()
		{
			// Width in density-independent units at 160 per inch; 1080 pixels at 480 dpi gives
			// 360.
			return Screen.width * 160d / Screen.dpi;
		}
		private Dictionary <TUnitIDType, AdUnitInfo> _mobileUnitIds;
		private Dictionary <TUnitIDType, AdUnitInfo> _tabletUnitIds;

		/// <summary>
		/// Initializes a new instance of the <see cref="AdUnitIDStore`1"/> class.
		/// </summary>
		/// <param name="adUnitIds">Ad unit identifiers.</param>
		public AdUnitIDStore (Dictionary <AdPlatformType, Dictionary <TUnitIDType, AdUnitInfo>> adUnitIds)
		{
			_mobileUnitIds = new Dictionary<TUnitIDType, AdUnitInfo> ();
			_tabletUnitIds = new Dictionary<TUnitIDType, AdUnitInfo> ();

			SetUpIDs (adUnitIds);
		}

		/// <summary>
		/// Sets up Ad Unit Ids
		/// </summary>
		/// <param name="adUnitIds">Ad unit identifiers.</param>
		private void SetUpIDs(Dictionary <AdPlatformType, Dictionary <TUnitIDType, AdUnitInfo>> adUnitIds)
		{
            // Only the Android entries are read; a missing key throws KeyNotFoundException from
            // the constructor.
            _tabletUnitIds = adUnitIds[AdPlatformType.TABLET_ANDROID];
            _mobileUnitIds = adUnitIds[AdPlatformType.MOBILE_ANDROID];
		}
		/// <summary>
		/// Gets the <see cref="AdUnitIDStore`1"/> with the specified unit.
		/// </summary>
		/// <param name="unit">Unit type.</param>
		public string this[TUnitIDType unit]
		{
			get
            {
                AdUnitInfo info = null;
				if (IsTablet) 
				{
					info = _tabletUnitIds.ContainsKey(unit) ? _tabletUnitIds [unit] : null;
				} 
				else 
				{
					info = _mobileUnitIds.ContainsKey(unit) ? _mobileUnitIds [unit] : null;
				}
                // Tablet banners need 728 units of width; narrower screens fall back to the phone
                // banner even on a tablet.
                if (info != null && info.adType == AdType.BANNER && GetCanvasWidth() < 728)
                {
                    info = _mobileUnitIds.ContainsKey(unit) ? _mobileUnitIds[unit] : null;
                    Debug.Log("[AdUnitIDStore] We are switching back to mobile banners for Android. Because we don't have enough space to show a banner.");
                }
				// An unknown unit yields an empty string rather than null or an exception.
				return info == null ? string.Empty : info.adUnitId;
			}
		}

		/// <summary>
		/// Converts an ad unit id to an enum and type if the Id exisits within the current store
		/// </summary>
		/// <returns>The enum from I.d..</returns>
		/// <param name="adUnitId">Ad unit identifier.</param>
		public TUnitIDType IDToEnum(string adUnitId)
		{
			TUnitIDType adUnitIdApplicationType = default(TUnitIDType);
			// Phone ids are searched first, so an id shared by both tables maps to the phone key.
			AdUnitInfo adUnitInfo = GetAdUnitInfoFromStackByAdUnitId (_mobileUnitIds, adUnitId, ref adUnitIdApplicationType);
			if(adUnitInfo == null)
			{
				adUnitInfo = GetAdUnitInfoFromStackByAdUnitId (_tabletUnitIds, adUnitId, ref adUnitIdApplicationType);
			}
			if(adUnitInfo == null)
			{
				//No way to flag the error, so in such cases we simply return the first enum
                Debug.LogError("[AdUnitIDStore] ERROR: Could not convert string: " + adUnitId + " to ad unit enumerator! Things are going to explode.");
			}
			// When nothing matches, the default value of the key type is returned and cannot be
			// told apart from a real match.
			return adUnitIdApplicationType;
		}

		/// <summary>
		/// Gets the ad unit info from stack by ad unit identifier.
		/// </summary>
		/// <returns>The ad unit info from stack by ad unit identifier.</returns>
		/// <param name="stack">Stack.</param>
		/// <param name="adUnitId">Ad unit identifier.</param>
		/// <param name="adUnitIdApplicationType">Ad unit identifier application type.</param>
		private AdUnitInfo GetAdUnitInfoFromStackByAdUnitId(Dictionary<TUnitIDType, AdUnitInfo> stack, string adUnitId, ref TUnitIDType adUnitIdApplicationType)
		{
			AdUnitInfo returnInfo = null;
			TUnitIDType[] keys = stack.Keys.ToArray ();
			for(int i = 0, j = keys.Length; i <j; i++)
			{
				TUnitIDType key = keys [i];
				AdUnitInfo info = stack [key];
				// Linear search, stopping at the first match in the dictionary's enumeration
				// order.
				if(info.adUnitId == adUnitId)
				{
					returnInfo = info;
					adUnitIdApplicationType = key;
					break;
				}
			}
			return returnInfo;
		}
	}
}
