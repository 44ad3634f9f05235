/*
 * Exposes a loaded IDonorWisePlugIn through IComFriendlyDonorWisePlugIn, turning the plugin's SDK
 * types into values a COM caller can take. Enums become strings, record arrays become parallel
 * string arrays, and config tabs, main screens, contact tabs, info bands, filters and filter
 * editors become adapter objects. The constructor checks once which optional interfaces the plugin
 * also implements and keeps typed references to them. The Supports_ methods report those
 * references, and the matching calls are skipped when they are absent. Each explicit interface
 * member calls the internal method of the same name, which holds the conversion logic, and the
 * Delphi-style object members delegate to TObjectHelper.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using EvtaVik.DonorWise.SDK;

namespace EvtaVik.DonorWise.PluginManager
{
    internal partial class PlugInAdapter : IComFriendlyDonorWisePlugIn
    {
        /// <summary>
        /// The plugin itself; all non-optional calls go to it.
        /// </summary>
        internal IDonorWisePlugIn FPlugin;

        /// <summary>
        /// Set in the constructor only when the plugin also implements
        /// IDonorWisePlugIn_ContactColor, and null otherwise, which is what
        /// Supports_GetContactColor tests.
        /// </summary>
        internal IDonorWisePlugIn_ContactColor FPlugin_ContactColor;

        /// <summary>
        /// Likewise holds the plugin as an IDonorWisePlugIn_ContactDeleteParticipant when it
        /// implements that interface; it backs Supports_HelpDeleteContactID and
        /// HelpDeleteContactID.
        /// </summary>
        internal IDonorWisePlugIn_ContactDeleteParticipant FPlugin_ContactDeleteHelper;

        internal PlugInAdapter([In] IDonorWisePlugIn Plugin)
        {
            FPlugin = Plugin;
            // The optional interfaces are detected with is-checks, so a plugin opts in just by
            // implementing them, and both fields can refer to the same object.
            if (FPlugin is IDonorWisePlugIn_ContactColor)
                FPlugin_ContactColor = (IDonorWisePlugIn_ContactColor)FPlugin;
            if (FPlugin is IDonorWisePlugIn_ContactDeleteParticipant)
                FPlugin_ContactDeleteHelper = (IDonorWisePlugIn_ContactDeleteParticipant)FPlugin;
        }

        internal void Close()
        {
            // Closing only clears the plugin's DonorWiseApp reference; nothing else is released
            // here.
            FPlugin.DonorWiseApp = null;
        }

        void IComFriendlyDonorWisePlugIn.Close()
        {
            Close();
        }

        internal string get_Settings()
        {
            // Settings is read and written as a plain string; its format belongs to the plugin.
            return FPlugin.Settings;
        }

        string IComFriendlyDonorWisePlugIn.get_Settings()
        {
            return get_Settings();
        }

        internal void set_Settings([In] string Value)
        {
            FPlugin.Settings = Value;
        }

        void IComFriendlyDonorWisePlugIn.set_Settings(string Value)
        {
            set_Settings(Value);
        }

        internal int GetConfigTabCount()
        {
            return FPlugin.GetConfigTabCount();
        }

        int IComFriendlyDonorWisePlugIn.GetConfigTabCount()
        {
            return GetConfigTabCount();
        }

        internal IComFriendlyDonorWiseConfigTab CreateConfigTab(int Index)
        {
            // The index goes to the plugin unchecked, and the result is wrapped in a new
            // ConfigTabAdapter on every call.
            return new ConfigTabAdapter(FPlugin.CreateConfigTab(Index));
        }

        IComFriendlyDonorWiseConfigTab IComFriendlyDonorWisePlugIn.CreateConfigTab(int Index)
        {
            return CreateConfigTab(Index);
        }

        internal string GetScreenCodePrefix()
        {
            return FPlugin.GetScreenCodePrefix();
        }

        string IComFriendlyDonorWisePlugIn.GetScreenCodePrefix()
        {
            return GetScreenCodePrefix();
        }

        internal void GetScreenInfo(string ScreenType, out string[] Codes, out string[] Titles, out string[] Categories, out string[] Hints)
        {
            // The screen type arrives as the name of a TScreenType member and is parsed with
            // Enum.Parse. That call is case-sensitive and throws an ArgumentException for text
            // that is neither a member name nor a number.
            TScreenInfo[] AScreenInfo = FPlugin.GetScreenInfo((TScreenType)System.Enum.Parse(typeof(TScreenType), ScreenType));
            // A null result from the plugin is treated as an empty list, so all four out arrays
            // then have length zero rather than being null.
            int length = AScreenInfo != null ? AScreenInfo.Length : 0;
            Codes = new string[length];
            Titles = new string[length];
            Categories = new string[length];
            Hints = new string[length];
            // Splits each TScreenInfo into four parallel arrays; for a plugin returning three
            // screens, Codes[1], Titles[1], Categories[1] and Hints[1] all describe the second
            // one.
            for (int index = 0; index < length; index++)
            {
                Codes[index] = AScreenInfo[index].Code;
                Titles[index] = AScreenInfo[index].Title;
                Categories[index] = AScreenInfo[index].Category;
                Hints[index] = AScreenInfo[index].Hint;
            }
        }

        void IComFriendlyDonorWisePlugIn.GetScreenInfo
        (
            string ScreenType,
            out string[] Codes,
            out string[] Titles,
            out string[] Categories,
            out string[] Hints
        )
        {
            GetScreenInfo(ScreenType, out Codes, out Titles, out Categories, out Hints);
        }

        /// <summary>
        /// Roles go to COM callers by name, as screen types come in. A null list gives an empty
        /// array.
        /// </summary>
        internal string[] GetRolesForScreen(string ScreenCode)
        {
            TRoleType[] ARoles = FPlugin.GetRolesForScreen(ScreenCode);
            int length = ARoles != null ? ARoles.Length : 0;
            string[] Result = new string[length];
            for (int index = 0; index < length; index++)
                Result[index] = ARoles[index].ToString();
            return Result;
        }

        string[] IComFriendlyDonorWisePlugIn.GetRolesForScreen(string ScreenCode)
        {
            return GetRolesForScreen(ScreenCode);
        }

        internal int GetScreenItemCount([In] string ScreenCode)
        {
            return FPlugin.GetScreenItemCount(ScreenCode);
        }

        int IComFriendlyDonorWisePlugIn.GetScreenItemCount(string ScreenCode)
        {
            return GetScreenItemCount(ScreenCode);
        }

        internal IComFriendlyDonorWiseMainScreen CreateMainScreen(string ScreenCode)
        {
            // As with the other Create methods, the plugin's result is wrapped in a new adapter on
            // each call, with no null check before wrapping.
            return new MainScreenAdapter(FPlugin.CreateMainScreen(ScreenCode));
        }

        IComFriendlyDonorWiseMainScreen IComFriendlyDonorWisePlugIn.CreateMainScreen(string ScreenCode)
        {
            return CreateMainScreen(ScreenCode);
        }

        internal void ShowToolScreen(string ScreenCode, IntPtr MainWindow)
        {
            // The host window handle is passed through unchanged; showing the tool screen is left
            // entirely to the plugin.
            FPlugin.ShowToolScreen(ScreenCode, MainWindow);
        }

        void IComFriendlyDonorWisePlugIn.ShowToolScreen(string ScreenCode, IntPtr MainWindow)
        {
            ShowToolScreen(ScreenCode, MainWindow);
        }

        internal IComFriendlyDonorWiseContactTab CreateContactTab(string ScreenCode)
        {
            return new ContactTabAdapter(FPlugin.CreateContactTab(ScreenCode));
        }

        IComFriendlyDonorWiseContactTab IComFriendlyDonorWisePlugIn.CreateContactTab(string ScreenCode)
        {
            return CreateContactTab(ScreenCode);
        }

        internal int GetContactInfoBandCount()
        {
            return FPlugin.GetContactInfoBandCount();
        }

        int IComFriendlyDonorWisePlugIn.GetContactInfoBandCount()
        {
            return GetContactInfoBandCount();
        }

        internal IComFriendlyDonorWiseContactInfoBand CreateContactInfoBand(int Index)
        {
            return new ContactInfoBandAdapter(FPlugin.CreateContactInfoBand(Index));
        }

        IComFriendlyDonorWiseContactInfoBand IComFriendlyDonorWisePlugIn.CreateContactInfoBand(int Index)
        {
            return CreateContactInfoBand(Index);
        }

        internal void GetContactFilterTypes(out string[] Codes, out string[] Categories, out string[] Descriptions)
        {
            TContactFilterType[] AContactFilterTypes = FPlugin.GetContactFilterTypes();
            // Uses the same null-as-empty rule as GetScreenInfo; index i of Codes, Categories and
            // Descriptions describes the same filter type.
            int length = AContactFilterTypes != null ? AContactFilterTypes.Length : 0;
            Codes = new string[length];
            Categories = new string[length];
            Descriptions = new string[length];
            for (int index = 0; index < length; index++)
            {
                Codes[index] = AContactFilterTypes[index].Code;
                Categories[index] = AContactFilterTypes[index].Category;
                Descriptions[index] = AContactFilterTypes[index].Description;
            }
        }

        void IComFriendlyDonorWisePlugIn.GetContactFilterTypes
        (
            out string[] Codes,
            out string[] Categories,
            out string[] Descriptions
        )
        {
            GetContactFilterTypes(out Codes, out Categories, out Descriptions);
        }

        internal IComFriendlyDonorWiseContactFilter CreateContactFilter(string FilterCode)
        {
            // The filter code goes to the plugin as given, and the plugin's filter is wrapped in a
            // new ContactFilterAdapter.
            return new ContactFilterAdapter(FPlugin.CreateContactFilter(FilterCode));
        }

        IComFriendlyDonorWiseContactFilter IComFriendlyDonorWisePlugIn.CreateContactFilter(string FilterCode)
        {
            return CreateContactFilter(FilterCode);
        }

        internal IComFriendlyDonorWiseContactFilterEditor CreateContactFilterEditor(string FilterCode)
        {
            return new ContactFilterEditorAdapter(FPlugin.CreateContactFilterEditor(FilterCode));
        }

        IComFriendlyDonorWiseContactFilterEditor IComFriendlyDonorWisePlugIn.CreateContactFilterEditor(string FilterCode)
        {
            return CreateContactFilterEditor(FilterCode);
        }

        internal bool Supports_GetContactColor()
        {
            // The answer is fixed by the constructor's interface check, not by calling the plugin.
            return FPlugin_ContactColor != null;
        }

        bool IComFriendlyDonorWisePlugIn.Supports_GetContactColor()
        {
            return Supports_GetContactColor();
        }

        internal bool GetContactColor(int ContactID, out int ColorAsRGB)
        {
            bool Result = false;
            // An out parameter must be assigned before returning, so the color is set to 0 up
            // front; a plugin without the color interface thus gives false with color 0.
            ColorAsRGB = 0;
            // When the interface is present, both the return value and the color come from the
            // plugin.
            if (FPlugin_ContactColor != null) Result = FPlugin_ContactColor.GetContactColor(ContactID, out ColorAsRGB);
            return Result;
        }

        bool IComFriendlyDonorWisePlugIn.GetContactColor(int ContactID, out int ColorAsRGB)
        {
            return GetContactColor(ContactID, out ColorAsRGB);
        }

        internal bool Supports_HelpDeleteContactID()
        {
            return FPlugin_ContactDeleteHelper != null;
        }

        bool IComFriendlyDonorWisePlugIn.Supports_HelpDeleteContactID()
        {
            return Supports_HelpDeleteContactID();
        }

        internal void HelpDeleteContactID(int ContactID)
        {
            // Does nothing when the plugin lacks the delete-helper interface; a caller that needs
            // to know whether anything ran must check Supports_HelpDeleteContactID first.
            if (FPlugin_ContactDeleteHelper != null) FPlugin_ContactDeleteHelper.HelpDeleteContactID(ContactID);
        }

        void IComFriendlyDonorWisePlugIn.HelpDeleteContactID(int ContactID)
        {
            HelpDeleteContactID(ContactID);
        }

        public void Free()
        {
            TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof(__na21253d601aa31a4612b438b))]
        public __na21253d601aa31a4612b438b ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        [TMethod(4)]
        public static string ClassName([In] PlugInAdapterMeta Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(4)]
        public static bool ClassNameIs([In] PlugInAdapterMeta Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(4)]
        [return: TAliasType(typeof(__na21253d601aa31a4612b438b))]
        public static __na21253d601aa31a4612b438b ClassParent([In] PlugInAdapterMeta Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(4)]
        public static Type ClassInfo([In] PlugInAdapterMeta Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(4)]
        public static bool InheritsFrom([In] PlugInAdapterMeta Self, __na21253d601aa31a4612b438b AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(4)]
        public static MemberInfo MethodAddress([In] PlugInAdapterMeta Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(4)]
        public static string MethodName([In] PlugInAdapterMeta Self, MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }

        public object FieldAddress([In] string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }

        static PlugInAdapter()
        {
            // Forces the Plugins type's class constructor to run before this adapter is first
            // used.
            RuntimeHelpers.RunClassConstructor(typeof(EvtaVik.DonorWise.PluginManager.Units.Plugins).TypeHandle);
        }
    }
}
