/*
 * Declares the COM-visible interfaces a host uses to drive a general plugin and the pieces it
 * creates: configuration tabs, main screens, contact tabs, contact info bands, contact filters and
 * filter editors. Each visual piece exposes GetControl, whose IComFriendlyPluginControl is placed
 * into a host window by handle and sized from outside. The Plugins unit wraps an SDK plugin in a
 * PlugInAdapter returned as IComFriendlyDonorWisePlugIn; the manager's CreatePlugin calls it after
 * giving the plugin its host adapter.
 */
using System;
using EvtaVik.DonorWise.SDK.Units;
using EvtaVik.DonorWise.SDK;
using System.Runtime.InteropServices;

namespace EvtaVik.DonorWise.PluginManager {
  /// <summary>
  /// ContainerWindow is a native window handle from the host; the control gets its first size in
  /// LoadIntoContainer and later sizes through Resize.
  /// </summary>
  [ComVisible(true), Guid("EBFE7DD0-FD77-42CB-AD37-011CAFCEF2CF")]
  public interface IComFriendlyPluginControl {
    void LoadIntoContainer(IntPtr ContainerWindow, int Width, int Height);
    void Resize(int Width, int Height);
    bool ProcessTabKey(bool forward);
  }
  /// <summary>
  /// Settings is an explicit get_/set_ method pair rather than a property. Configuration tabs and
  /// contact info bands are created by integer index, while screens, contact tabs, filters and
  /// filter editors are created from string codes.
  /// </summary>
  [ComVisible(true), Guid("747AEEB1-7FBC-4B64-91E5-F418E194BDBE")]
  public interface IComFriendlyDonorWisePlugIn {
    void Close();
    string get_Settings();
    void set_Settings([In] string Value);
    int GetConfigTabCount();
    IComFriendlyDonorWiseConfigTab CreateConfigTab(int Index);
    string GetScreenCodePrefix();
    void GetScreenInfo(string ScreenType, out string[] Codes, out string[] Titles, out string[] Categories, out string[] Hints);
    string[] GetRolesForScreen(string ScreenCode);
    int GetScreenItemCount([In] string ScreenCode);
    IComFriendlyDonorWiseMainScreen CreateMainScreen(string ScreenCode);
    void ShowToolScreen(string ScreenCode, IntPtr MainWindow);
    IComFriendlyDonorWiseContactTab CreateContactTab(string ScreenCode);
    int GetContactInfoBandCount();
    IComFriendlyDonorWiseContactInfoBand CreateContactInfoBand(int Index);
    void GetContactFilterTypes(out string[] Codes, out string[] Categories, out string[] Descriptions);
    IComFriendlyDonorWiseContactFilter CreateContactFilter(string FilterCode);
    IComFriendlyDonorWiseContactFilterEditor CreateContactFilterEditor(string FilterCode);
    bool Supports_GetContactColor();
    bool GetContactColor(int ContactID, out int ColorAsRGB);
    bool Supports_HelpDeleteContactID();
    void HelpDeleteContactID(int ContactID);
  }
  [ComVisible(true), Guid("B085B81A-04EE-465A-8E41-27FCD471B431")]
  public interface IComFriendlyDonorWiseConfigTab {
    IComFriendlyPluginControl GetControl();
    string TabName();
    void ReadValues();
    void ApplyValues();
  }
  [ComVisible(true), Guid("F2D07C85-7F35-42AF-9437-08ECF4F36FA8")]
  public interface IComFriendlyDonorWiseMainScreen {
    IComFriendlyPluginControl GetControl();
    bool CanRefresh();
    void Refresh();
    bool Modified();
    void Save();
    void Cancel();
  }
  [ComVisible(true), Guid("825A3BE6-8013-4562-80F3-32543CA59E8A")]
  public interface IComFriendlyDonorWiseContactTab {
    IComFriendlyPluginControl GetControl();
    string TabName();
    int PreferredTabIndex();
    void SetContactID(int ContactID);
    bool Modified();
    void Save();
    void Cancel();
  }
  [ComVisible(true), Guid("C9E4AEE1-89BF-4346-A5FD-988E2B43D8C7")]
  public interface IComFriendlyDonorWiseContactInfoBand {
    IComFriendlyPluginControl GetControl();
    void SetContactID(int ContactID, out int Height);
  }
  [ComVisible(true), Guid("4DB4125A-026D-4E87-965A-9BF36273C27F")]
  public interface IComFriendlyDonorWiseContactFilter {
    string GetDescription();
    string GetFilterSQL();
    string GetDefaultSortSQL();
    string[] GetDefaultSortIDs();
  }
  [ComVisible(true), Guid("505BDF9B-1947-4394-94AC-84696D30754F")]
  public interface IComFriendlyDonorWiseContactFilterEditor {
    /// <summary>
    /// The editor reads from and writes to a filter object supplied by the caller rather than
    /// creating one.
    /// </summary>
    IComFriendlyPluginControl GetControl();
    void LoadFromFilter(IComFriendlyDonorWiseContactFilter Filter);
    void SaveToFilter(IComFriendlyDonorWiseContactFilter Filter);
  }
}

namespace EvtaVik.DonorWise.PluginManager.Units {
  public sealed class Plugins {
    /// <summary>
    /// The plugin is wrapped as passed in; this adapter is what the host gets back from
    /// CreatePlugin.
    /// </summary>
    public static IComFriendlyDonorWisePlugIn CreateComFriendlyPluginAdapter(IDonorWisePlugIn Plugin) {
      return new PlugInAdapter(Plugin);
    }
    /// <summary>
    /// Runs the runtime and SDK unit class constructors, including the SDK Plugins unit, before
    /// InitializePlugins.
    /// </summary>
    static Plugins() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Plugins).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.SDK.Units.Main).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.SDK.Units.Plugins).TypeHandle);
      InitializePlugins();
    }
    public static void InitializePlugins() {}
  }
}
