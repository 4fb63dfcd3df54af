/*
 * Keeps app-wide settings and the signed-in user behind one lazily created shared instance;
 * Initialize sets the user and Reset clears it.
 */
using OSHA.Model;

using Xamarin.Forms;

namespace HazMat.Forms.Tools
{
    public class AppState
    {
        private static AppState _instance;
        public static AppState Instance
        {
            get
            {
                // The first read of Instance builds the object, and later reads return that same
                // object.
                if (_instance == null)
                {
                    _instance = new AppState();
                }
                return _instance;
            }
        }

        #region App Variables

        public string AppName { get; private set; }
        public string AppKey { get; private set; }
        public string AppPlatform { get; private set; }

        /// <summary>
        /// Name, key and platform are fixed here and cannot be set from outside.
        /// </summary>
        public AppState()
        {
            AppName = "OSHA Safety";
            AppKey = "oshasafety";
            AppPlatform = "droid";
        }

        #endregion


        public void Initialize(UserModel user)
        {
            CurrentUser = user;
        }

        internal void Reset()
        {
            CurrentUser = null;
        }
        
        public UserModel CurrentUser { get; private set; }
    }
}
