/*
 * Wraps the plugin SDK's contact tab, info band, filter and filter editor objects in classes that
 * implement the COM-friendly versions of those interfaces. Each explicit interface method calls an
 * internal method of the same name, which forwards to the wrapped SDK object held in a field.
 * Controls are returned wrapped in a PluginControlAdapter. The filter editor adapter unwraps
 * filter adapters so the SDK editor receives the inner SDK filter. Each static constructor makes
 * sure the Plugins type is initialized before the adapter is first used.
 */
using Borland.Delphi;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using EvtaVik.DonorWise.SDK;

namespace EvtaVik.DonorWise.PluginManager
{
	internal partial class ContactTabAdapter : IComFriendlyDonorWiseContactTab
	{
		/// <summary>
		/// Wrapped SDK tab that every member forwards to; the constructor stores it without a null
		/// check, so a null tab fails only when a member is first called.
		/// </summary>
		internal IDonorWiseContactTab FContactTab;
		internal ContactTabAdapter(IDonorWiseContactTab ContactTab) : base()
		{
			this.FContactTab = ContactTab;
		}

		internal IComFriendlyPluginControl GetControl()
		{
			// Builds a new PluginControlAdapter on every call, so two calls return two distinct
			// wrapper objects.
			return new PluginControlAdapter(FContactTab.GetControl());
		}

		/// <summary>
		/// Explicit interface members go through the internal methods, so COM callers and internal
		/// callers follow the same path.
		/// </summary>
		IComFriendlyPluginControl IComFriendlyDonorWiseContactTab.GetControl()
		{
			return this.GetControl();
		}

		internal string TabName()
		{
			return this.FContactTab.TabName();
		}

		string IComFriendlyDonorWiseContactTab.TabName()
		{
			return this.TabName();
		}

		internal int PreferredTabIndex()
		{
			return this.FContactTab.PreferredTabIndex();
		}

		int IComFriendlyDonorWiseContactTab.PreferredTabIndex()
		{
			return this.PreferredTabIndex();
		}

		internal void SetContactID(int ContactID)
		{
			this.FContactTab.SetContactID(ContactID);
		}

		void IComFriendlyDonorWiseContactTab.SetContactID(int ContactID)
		{
			this.SetContactID(ContactID);
		}

		internal bool Modified()
		{
			return this.FContactTab.Modified();
		}

		bool IComFriendlyDonorWiseContactTab.Modified()
		{
			return this.Modified();
		}

		internal void Save()
		{
			this.FContactTab.Save();
		}

		void IComFriendlyDonorWiseContactTab.Save()
		{
			this.Save();
		}

		internal void Cancel()
		{
			this.FContactTab.Cancel();
		}

		void IComFriendlyDonorWiseContactTab.Cancel()
		{
			this.Cancel();
		}

		static ContactTabAdapter()
		{
			// Forces the Plugins type initializer to run before this adapter's static state is
			// used; the other adapters do the same.
			RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.PluginManager.Units.Plugins).TypeHandle);
		}
	}

	internal partial class ContactInfoBandAdapter : IComFriendlyDonorWiseContactInfoBand
	{
		internal IDonorWiseContactInfoBand FContactInfoBand;
		internal ContactInfoBandAdapter(IDonorWiseContactInfoBand ContactInfoBand) : base()
		{
			this.FContactInfoBand = ContactInfoBand;
		}

		internal IComFriendlyPluginControl GetControl()
		{
			return new PluginControlAdapter(FContactInfoBand.GetControl());
		}

		IComFriendlyPluginControl IComFriendlyDonorWiseContactInfoBand.GetControl()
		{
			return this.GetControl();
		}

		internal void SetContactID(int ContactID, out int Height)
		{
			// Height is whatever the wrapped band assigns and is handed back to the caller
			// unchanged.
			this.FContactInfoBand.SetContactID(ContactID, out Height);
		}

		void IComFriendlyDonorWiseContactInfoBand.SetContactID(int ContactID, out int Height)
		{
			this.SetContactID(ContactID, out Height);
		}

		static ContactInfoBandAdapter()
		{
			RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.PluginManager.Units.Plugins).TypeHandle);
		}
	}

	internal partial class ContactFilterAdapter : IComFriendlyDonorWiseContactFilter
	{
		internal IDonorWiseContactFilter FFilter;
		internal ContactFilterAdapter(IDonorWiseContactFilter Filter) : base()
		{
			this.FFilter = Filter;
		}

		/// <summary>
		/// Reads the wrapped filter's Settings property; set_Settings below writes it, and no
		/// interface member here routes to either.
		/// </summary>
		internal string get_Settings()
		{
			return this.FFilter.Settings;
		}

		internal void set_Settings([In] string Value)
		{
			this.FFilter.Settings = Value;
		}

		internal string GetDescription()
		{
			return this.FFilter.GetDescription();
		}

		string IComFriendlyDonorWiseContactFilter.GetDescription()
		{
			return this.GetDescription();
		}

		internal string GetFilterSQL()
		{
			return this.FFilter.GetFilterSQL();
		}

		string IComFriendlyDonorWiseContactFilter.GetFilterSQL()
		{
			return this.GetFilterSQL();
		}

		internal string GetDefaultSortSQL()
		{
			return this.FFilter.GetDefaultSortSQL();
		}

		string IComFriendlyDonorWiseContactFilter.GetDefaultSortSQL()
		{
			return this.GetDefaultSortSQL();
		}

		internal string[] GetDefaultSortIDs()
		{
			return this.FFilter.GetDefaultSortIDs();
		}

		string[] IComFriendlyDonorWiseContactFilter.GetDefaultSortIDs()
		{
			return this.GetDefaultSortIDs();
		}

		static ContactFilterAdapter()
		{
			RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.PluginManager.Units.Plugins).TypeHandle);
		}
	}

	internal partial class ContactFilterEditorAdapter : IComFriendlyDonorWiseContactFilterEditor
	{
		internal IDonorWiseContactFilterEditor FEditor;
		internal ContactFilterEditorAdapter(IDonorWiseContactFilterEditor Editor) : base()
		{
			this.FEditor = Editor;
		}

		internal IComFriendlyPluginControl GetControl()
		{
			return new PluginControlAdapter(FEditor.GetControl());
		}

		IComFriendlyPluginControl IComFriendlyDonorWiseContactFilterEditor.GetControl()
		{
			return this.GetControl();
		}

		internal void LoadFromFilter(IComFriendlyDonorWiseContactFilter Filter)
		{
			// A null filter is passed to the SDK editor as null rather than being unwrapped.
			if (Filter == null)
				this.FEditor.LoadFromFilter(null);
			else
				this.FEditor.LoadFromFilter(((ContactFilterAdapter)Filter).FFilter);
		}

		void IComFriendlyDonorWiseContactFilterEditor.LoadFromFilter(IComFriendlyDonorWiseContactFilter Filter)
		{
			this.LoadFromFilter(Filter);
		}

		internal void SaveToFilter(IComFriendlyDonorWiseContactFilter Filter)
		{
			// Unlike LoadFromFilter there is no null branch, so a null Filter throws
			// NullReferenceException when FFilter is read, and a filter that is not a
			// ContactFilterAdapter throws InvalidCastException.
			this.FEditor.SaveToFilter(((ContactFilterAdapter)Filter).FFilter);
		}

		void IComFriendlyDonorWiseContactFilterEditor.SaveToFilter(IComFriendlyDonorWiseContactFilter Filter)
		{
			this.SaveToFilter(Filter);
		}

		static ContactFilterEditorAdapter()
		{
			RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.PluginManager.Units.Plugins).TypeHandle);
		}
	}
}
