using System;
using UnityEngine;

namespace CoreTech.NativeUtilities {
	
	//Generic AndroidPluginCallback class that will be extended for use with different callbacks
	public class AndroidPluginCallback : AndroidJavaProxy {

		/// <summary>
		/// Binds the proxy to the named Java interface; subclass method names must match the
		/// interface for Java calls to reach them.
		/// </summary>
		protected AndroidPluginCallback() : base( "com.dalratec.nativeutilities.IAndroidPluginCallback" ) {
		}
	}

  //Generic AndroidPluginCallback extension that sends one Action and passes no parameters
	public class AndroidActionCallback : AndroidPluginCallback {

		private Action m_callback;

		public AndroidActionCallback( Action callback ) : base() {
			m_callback = callback;
		}

		/// <summary>
		/// Called from Java through the proxy; a null callback makes it a no-op.
		/// </summary>
		public void invoke() {
			if ( m_callback != null ) {
				m_callback();
			}
		}
	}

	//Generic AndroidPluginCallback extension that sends one Action and passes one parameter of type String
	public class AndroidActionStringCallback : AndroidPluginCallback {

		private Action<String> m_callback;

		public AndroidActionStringCallback( Action< String > callback ) : base() {
			m_callback = callback;
		}

		/// <summary>
		/// Called from Java with one string argument; a null callback makes it a no-op.
		/// </summary>
		public void invoke( String val ) {
			if ( m_callback != null ) {
				m_callback( val );
			}
		}
  }

}
