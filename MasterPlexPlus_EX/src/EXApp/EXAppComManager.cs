using System;
using System.Collections.Generic;

namespace MasterPlexPlus_EX.EXApp
{
    /// <summary>
    /// Registry of app components keyed by their exact runtime type, so one of each type per ExApp.
    /// </summary>
    public sealed class ExAppComManager
    {
        #region Members
        Dictionary<Type, EXAppComBase> mAppComponents;
        ExApp mExApp;
        /// <summary>
        /// Gets the ExApp attachec to this instance of the AppComManager
        /// </summary>
        public ExApp ParentExApp
        {
            get
            {
                return mExApp;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets up teh com for a parent ExApp
        /// </summary>
        /// <param name="parent"></param>
        public ExAppComManager(ExApp parent)
        {
            mExApp = parent;
            mAppComponents = new Dictionary<Type, EXAppComBase>();
        }

        /// <summary>
        /// Adds a component to this appcom. 
        /// </summary>
        /// <param name="appComp">The new component</param>
        public void AddComponent(EXAppComBase appComp)
        {
            //First time add
            if (mAppComponents.ContainsKey(appComp.GetType()))
            {
                // A second component of the same type is rejected and does not replace the first.
                throw new Exception("AppComponent Manager already contains component of this name!");
            }

            mAppComponents.Add(appComp.GetType(), appComp);
            // The back-reference is set only after registration, so components can reach their
            // siblings through the manager.
            appComp.mParentManager = this;
        }

        /// <summary>
        /// Access to the material components
        /// </summary>
        /// <param name="name">Component name</param>
        /// <returns></returns>
        public EXAppComBase this[Type name]
        {
            get
            {
                if (mAppComponents.ContainsKey(name))
                {
                    return mAppComponents[name];
                }
                else
                {
                    // Lookups need the exact registered type; a base type or a derived type is not
                    // found.
                    throw new Exception("Wrong/Missing Component name used!");
                }
            }
        }
        /// <summary>
        /// Gets the app component that is attached to this.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public EXAppComBase GetCom(Type name)
        {
            // Works the same as the indexer.
            if (mAppComponents.ContainsKey(name))
            {
                return mAppComponents[name];
            }
            else
            {
                throw new Exception("Wrong/Missing Component name used!");
            }
        }
        #endregion

    }
}
