using System;
using System.Collections;
using System.Windows.Forms;

namespace RaltaLia
{
	/// <summary>
	/// A module that needs a second step, after all modules are created, before it runs.
	/// </summary>
	public interface IInitializable
	{
		int Initialize();
	}

	/// <summary>
	/// The running application: a registry of the instances by type, the application's settings
	/// and the context of its message loop.
	/// </summary>
	public abstract class LVApp : IDisposable
	{
		private static Hashtable mInstances = new Hashtable();
		private static LVApp mInstance;

		protected LVSettings mSettings;
		protected ApplicationContext mApplicationContext;

		protected LVApp()
		{
			mInstances[GetType()] = this;
			mInstance = this;
		}

		/// <summary>
		/// The application created last.
		/// </summary>
		public static LVApp GetInstance()
		{
			return mInstance;
		}

		public static LVApp GetApp(Type aType)
		{
			return (LVApp)mInstances[aType];
		}

		public LVSettings Settings
		{
			get { return mSettings; }
		}

		public ApplicationContext ApplicationContext
		{
			get { return mApplicationContext; }
		}

		/// <summary>
		/// Removes the application from the registry.
		/// </summary>
		public virtual void Dispose()
		{
			mInstances.Remove(GetType());
			if (mInstance == this)
				mInstance = null;
		}
	}

	/// <summary>
	/// An application made of modules: mModules lists the modules to create; the first one
	/// created is the current module and its form the main form.
	/// </summary>
	public class LVModularApp : LVApp
	{
		protected ArrayList mModules = new ArrayList();
		private ArrayList mLoadedModules = new ArrayList();
		private LVModule mCurrentModule;

		public LVModule CurrentModule
		{
			get { return mCurrentModule; }
		}

		/// <summary>
		/// Creates the modules, then initialises them, and returns the current module's form, which
		/// ends the message loop of ApplicationContext when it closes.
		/// </summary>
		public Form StartApp()
		{
			foreach (LVModuleInfo info in mModules)
			{
				LVModule module = info.CreateModule();
				mLoadedModules.Add(module);
				if (mCurrentModule == null)
					mCurrentModule = module;
			}
			foreach (LVModule module in mLoadedModules)
			{
				if (module is IInitializable)
					((IInitializable)module).Initialize();
			}
			if (mCurrentModule == null || mCurrentModule.ModuleForm == null)
				return null;
			mApplicationContext = new ApplicationContext(mCurrentModule.ModuleForm);
			return mCurrentModule.ModuleForm;
		}

		public override void Dispose()
		{
			foreach (LVModule module in mLoadedModules)
				module.Dispose();
			mLoadedModules.Clear();
			mCurrentModule = null;
			base.Dispose();
		}
	}
}
