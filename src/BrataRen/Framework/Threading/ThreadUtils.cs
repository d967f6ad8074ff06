/*
 * Runs a caller's action on a newly started thread and returns that thread so callers can join or
 * inspect it.
 */
using System;
using System.Threading;

namespace BrataRen.Framework.Threading {
	//スレッド実行サポートクラス
	public class ThreadUtils {

		/// <summary>スレッドを走らせる</summary>
		public static Thread runOnThread(System.Action i_action) {
			Thread rc;
			// The action arrives as the object passed to Start and is cast back to Action before
			// it runs.
			rc = new Thread ( (object action) => {
				((System.Action)action) ();
			} );
			rc.Priority = ThreadPriority.Normal; //通常優先度で扱う
			rc.Start ( i_action ); //渡されたアクションをスレッド上で走らせる
			return rc;
		}
	}
}
