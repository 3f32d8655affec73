/*
 * Builds one list row on each call: a native view cell holding a one-row grid whose four equal
 * columns show the bound StartDate, Sessionid, HandsCount and Balance values. The work runs in
 * three phases. First every element, binding and resource lookup is created and registered for
 * visual diagnostics. Then the grid's spacing, columns and row are set. Finally each label is
 * bound, styled and added, and the grid becomes the cell's view. The date text and the balance
 * colour need converters taken from resources, and each is fetched through its own service
 * provider whose ancestor chain starts at the binding, ends at the cell and then continues with
 * any parentValues.
 */
using System.Reflection;
using VelbeTo.UtilityClasses;

namespace VelbeTo.Views.Career
{
    public partial class Career
    {
        private sealed partial class RowTemplate
        {
            /// <summary>
            /// Returns the finished cell typed as object. Nothing is cached, so each call produces
            /// an independent tree of views, bindings and name scope. The bindings carry only
            /// paths, so they resolve against whatever binding context the cell is later given, and
            /// until then the labels show their defaults.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Each object is created inside the RegisterSourceInfo call, and the assignment in
                // its argument is what initialises the local. Registration only attaches a source
                // location for diagnostics tooling, so every element still needs the configuration
                // done further down.
                global::Xamarin.Forms.ColumnDefinition __column1;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__column1 = new global::Xamarin.Forms.ColumnDefinition()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 320, 54);
                global::Xamarin.Forms.ColumnDefinition __column2;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__column2 = new global::Xamarin.Forms.ColumnDefinition()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 321, 54);
                global::Xamarin.Forms.ColumnDefinition __column3;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__column3 = new global::Xamarin.Forms.ColumnDefinition()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 322, 54);
                global::Xamarin.Forms.ColumnDefinition __column4;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__column4 = new global::Xamarin.Forms.ColumnDefinition()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 323, 54);
                // Read when the row is built, and later cast to a GridLength for the single row
                // definition. A change to this setting affects only rows built afterwards, not
                // cells that already exist.
                var rowHeight = AnimationCLS.CareerRepoRowHeight;
                global::Xamarin.Forms.RowDefinition __row1;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__row1 = new global::Xamarin.Forms.RowDefinition()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 326, 54);

                // First converter lookup, for the date label's text binding. It can be resolved
                // only further down, once the ancestor chain for the lookup has been built.
                global::Xamarin.Forms.Xaml.StaticResourceExtension __staticresource1;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__staticresource1 = new global::Xamarin.Forms.Xaml.StaticResourceExtension()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 330, 56);
                global::Xamarin.Forms.Xaml.BindingExtension __binding1;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__binding1 = new global::Xamarin.Forms.Xaml.BindingExtension()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 330, 56);
                // Font sizes are captured here and applied after each label is positioned. The
                // hands column uses DefaultFontSize14 and the other three columns use
                // DefaultFontSize12.
                var dateFontSize = App.DefaultFontSize12;
                global::Xamarin.Forms.Label __label1;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__label1 = new global::Xamarin.Forms.Label()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 330, 50);

                global::Xamarin.Forms.Xaml.BindingExtension __binding2;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__binding2 = new global::Xamarin.Forms.Xaml.BindingExtension()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 332, 56);
                var sessionFontSize = App.DefaultFontSize12;
                global::Xamarin.Forms.Label __label2;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__label2 = new global::Xamarin.Forms.Label()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 332, 50);

                global::Xamarin.Forms.Xaml.BindingExtension __binding3;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__binding3 = new global::Xamarin.Forms.Xaml.BindingExtension()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 334, 56);
                var handsFontSize = App.DefaultFontSize14;
                global::Xamarin.Forms.Label __label3;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__label3 = new global::Xamarin.Forms.Label()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 334, 50);

                global::Xamarin.Forms.Xaml.BindingExtension __binding4;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__binding4 = new global::Xamarin.Forms.Xaml.BindingExtension()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 337, 56);

                // Second converter lookup, used by __binding5 to turn Balance into the balance
                // label's text colour rather than its text.
                global::Xamarin.Forms.Xaml.StaticResourceExtension __staticresource2;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__staticresource2 = new global::Xamarin.Forms.Xaml.StaticResourceExtension()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 337, 105);
                global::Xamarin.Forms.Xaml.BindingExtension __binding5;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__binding5 = new global::Xamarin.Forms.Xaml.BindingExtension()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 337, 105);
                var balanceFontSize = App.DefaultFontSize12;
                global::Xamarin.Forms.Label __label4;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__label4 = new global::Xamarin.Forms.Label()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 337, 50);
                global::Xamarin.Forms.Grid __grid1;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__grid1 = new global::Xamarin.Forms.Grid()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 318, 46);
                global::VelbeTo.NativeControls.NativeViewCell __nativeviewcell1;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo((__nativeviewcell1 = new global::VelbeTo.NativeControls.NativeViewCell()), new global::System.Uri("D:\\Blazing_06-05-2024\\VelbeTo\\VelbeTo\\VelbeTo\\Views\\Career\\Career.xaml" + ";assembly=" + "VelbeTo.Android", global::System.UriKind.RelativeOrAbsolute), 316, 38);
                // Each row gets its own name scope attached to the cell, so names registered in
                // one row cannot clash with another row's. The same scope is handed to both
                // value-target providers below.
                global::Xamarin.Forms.Internals.NameScope namescope1 = new global::Xamarin.Forms.Internals.NameScope();
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(__nativeviewcell1, namescope1);

                // Zero row spacing, column spacing and padding let the star columns divide the
                // full row width with no gaps between them.
                __grid1.SetValue(global::Xamarin.Forms.Grid.RowSpacingProperty, 0d);
                __grid1.SetValue(global::Xamarin.Forms.Grid.ColumnSpacingProperty, 0d);
                __grid1.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0d));
                // Four equal star weights give each column 25 of 100 parts of the width. For
                // example, a 360-unit-wide row gives 90 units to each column.
                __column1.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("25*"));
                __grid1.ColumnDefinitions.Add(__column1);
                __column2.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("25*"));
                __grid1.ColumnDefinitions.Add(__column2);
                __column3.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("25*"));
                __grid1.ColumnDefinitions.Add(__column3);
                __column4.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("25*"));
                __grid1.ColumnDefinitions.Add(__column4);
                // The only row definition, so every label sits in row 0 at the shared height.
                __row1.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, (global::Xamarin.Forms.GridLength)rowHeight);
                __grid1.RowDefinitions.Add(__row1);
                // The key is looked up, not created; the resource must exist somewhere in the
                // chain searched below.
                __staticresource1.Key = "ReportDateAndTime";
                var staticResourceExtension = __staticresource1;
                // Hand-built service provider for the StaticResourceExtension.ProvideValue call.
                // It must hold the value target, the reference provider, the type resolver and the
                // line info before that call is made.
                var xamlServiceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                var serviceProvider = xamlServiceProvider;
                var ivtp_type = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                // A null parentValues is treated as empty. Otherwise its entries follow the four
                // local ancestors: with two parent entries the array has six slots, holding
                // binding, label, grid and cell, then the copied entries at indices 4 and 5.
                var parentValuesArray = parentValues ?? new object[0];
                var previousValuesArray = new object[parentValuesArray.Length + 4];
                global::System.Array.Copy(parentValuesArray, 0, previousValuesArray, 4, parentValuesArray.Length);
                // Order matters here. Index 0 is the innermost object, and the static resource
                // lookup checks each entry's resources from here outward before falling back to
                // the application's resources. A resource defined nearer the label therefore wins
                // over one with the same key defined higher up.
                previousValuesArray[0] = __binding1; // Binding
                previousValuesArray[1] = __label1; // Label
                previousValuesArray[2] = __grid1; // Grid
                previousValuesArray[3] = __nativeviewcell1; // NativeViewCell
                // The target property is BindingExtension.Converter, which tells the lookup where
                // its result will be assigned. The name scope lets name-based references reach
                // elements registered in this row.
                var ivtp = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(previousValuesArray, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Xaml.BindingExtension), "Converter"), namescope1);
                object target = ivtp;
                var service_type = typeof(global::Xamarin.Forms.Xaml.IReferenceProvider);
                // The same provider object is registered under both IProvideValueTarget and
                // IReferenceProvider.
                serviceProvider.Add(ivtp_type, ivtp);
                xamlServiceProvider.Add(service_type, target);

                var serviceProvider1 = xamlServiceProvider;
                // The prefix map lets type names in resource markup resolve. The empty prefix is
                // the default Forms namespace, and the others map to the application's namespaces
                // and one plugin assembly. Namespaces that name no assembly are resolved against
                // the assembly that contains RowTemplate.
                var namespaceResolver = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                namespaceResolver.Add("", "http://xamarin.com/schemas/2014/forms");
                namespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                namespaceResolver.Add("local", "clr-namespace:VelbeTo.NativeControls");
                namespaceResolver.Add("local11", "clr-namespace:VelbeTo.UtilityClasses");
                namespaceResolver.Add("microcharts", "clr-namespace:VelbeTo.ViewModels.MicochartModel");
                namespaceResolver.Add("localControl4", "clr-namespace:VelbeTo.Views.Menu");
                namespaceResolver.Add("abstractions", "clr-namespace:RoundedBoxView.Forms.Plugin.Abstractions;assembly=RoundedBoxView.Forms.Plugin.Abstractions");
                namespaceResolver.Add("i18n", "clr-namespace:VelbeTo.LanguageHelpers");
                namespaceResolver.Add("localApp", "clr-namespace:VelbeTo");
                var xamlTypeResolver = new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(
                    namespaceResolver,
                    typeof(global::VelbeTo.Views.Career.Career.RowTemplate).GetTypeInfo().Assembly
                );
                var service_type1 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                serviceProvider1.Add(service_type1, xamlTypeResolver);
                // Supplies the position reported in the error if the ReportDateAndTime lookup
                // fails.
                xamlServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(330, 56)));
                // If the key is found nowhere in the ancestors' or the application's resources,
                // StaticResourceExtension throws. If the value it finds is not an IValueConverter,
                // the cast on the next step throws instead.
                var valueProvider = ((global::Xamarin.Forms.Xaml.IMarkupExtension)staticResourceExtension).ProvideValue(serviceProvider1);
                // Converter, parameter and path must all be set before ProvideValue, because the
                // binding is built from the extension's values at that moment. Anything set on
                // __binding1 afterwards would not reach the label.
                __binding1.Converter = (global::Xamarin.Forms.IValueConverter)valueProvider;
                // The fixed parameter "Date" is passed to the converter each time StartDate is
                // converted for display.
                __binding1.ConverterParameter = "Date";
                __binding1.Path = "StartDate";
                var dateBinding = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__binding1).ProvideValue(null) as global::Xamarin.Forms.BindingBase;
                __label1.SetBinding(global::Xamarin.Forms.Label.TextProperty, dateBinding);
                // Colour components run from 0 to 1, so this is opaque white; the same fixed
                // colour is used for the first three labels.
                __label1.SetValue(global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color(1, 1, 1, 1));
                __label1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
                __label1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
                // Text is centred both ways inside its quarter-width cell, and the other three
                // labels do the same.
                __label1.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                __label1.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                __label1.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, dateFontSize);
                // Children are added in column order, from date to balance. The Grid.Column
                // values, not the order of adding, decide where each label appears.
                __grid1.Children.Add(__label1);
                // A plain path binding with no converter, so the session label needs no resource
                // lookup or service provider.
                __binding2.Path = "Sessionid";
                var sessionBinding = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__binding2).ProvideValue(null) as global::Xamarin.Forms.BindingBase;
                __label2.SetBinding(global::Xamarin.Forms.Label.TextProperty, sessionBinding);
                __label2.SetValue(global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color(1, 1, 1, 1));
                __label2.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
                __label2.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
                __label2.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                __label2.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                __label2.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, sessionFontSize);
                __grid1.Children.Add(__label2);
                // Same pattern as the session label, but in column 2 and with the larger font
                // size.
                __binding3.Path = "HandsCount";
                var handsBinding = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__binding3).ProvideValue(null) as global::Xamarin.Forms.BindingBase;
                __label3.SetBinding(global::Xamarin.Forms.Label.TextProperty, handsBinding);
                __label3.SetValue(global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color(1, 1, 1, 1));
                __label3.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
                __label3.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 2);
                __label3.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                __label3.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                __label3.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, handsFontSize);
                __grid1.Children.Add(__label3);
                // The n0 format adds group separators and no decimals using the current culture.
                // For example, 1234567.6 shows as 1,234,568 in an English culture.
                __binding4.StringFormat = "{0:n0}";
                __binding4.Path = "Balance";
                var balanceBinding = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__binding4).ProvideValue(null) as global::Xamarin.Forms.BindingBase;
                // Balance is bound twice on this label: text here, and text colour below through
                // __binding5, so both follow the same value.
                __label4.SetBinding(global::Xamarin.Forms.Label.TextProperty, balanceBinding);
                // Repeats the converter lookup with a fresh service provider. This time the chain
                // starts with __binding5 and __label4, so resources are searched from the balance
                // label outward.
                __staticresource2.Key = "ReportChipsColor";
                var staticResourceExtension1 = __staticresource2;
                var xamlServiceProvider1 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                var serviceProvider2 = xamlServiceProvider1;
                var ivtp_type1 = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                // parentValues is read again and treated the same way: null becomes empty, and its
                // entries land after the four local ancestors.
                var parentValuesArray1 = parentValues ?? new object[0];
                var previousValuesArray1 = new object[parentValuesArray1.Length + 4];
                global::System.Array.Copy(parentValuesArray1, 0, previousValuesArray1, 4, parentValuesArray1.Length);
                previousValuesArray1[0] = __binding5; // Binding
                previousValuesArray1[1] = __label4; // Label
                previousValuesArray1[2] = __grid1; // Grid
                previousValuesArray1[3] = __nativeviewcell1; // NativeViewCell
                var ivtp1 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(previousValuesArray1, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Xaml.BindingExtension), "Converter"), namescope1);
                object target1 = ivtp1;
                var service_type2 = typeof(global::Xamarin.Forms.Xaml.IReferenceProvider);
                serviceProvider2.Add(ivtp_type1, ivtp1);
                xamlServiceProvider1.Add(service_type2, target1);

                var serviceProvider3 = xamlServiceProvider1;
                var namespaceResolver1 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                namespaceResolver1.Add("", "http://xamarin.com/schemas/2014/forms");
                namespaceResolver1.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                namespaceResolver1.Add("local", "clr-namespace:VelbeTo.NativeControls");
                namespaceResolver1.Add("local11", "clr-namespace:VelbeTo.UtilityClasses");
                namespaceResolver1.Add("microcharts", "clr-namespace:VelbeTo.ViewModels.MicochartModel");
                namespaceResolver1.Add("localControl4", "clr-namespace:VelbeTo.Views.Menu");
                namespaceResolver1.Add("abstractions", "clr-namespace:RoundedBoxView.Forms.Plugin.Abstractions;assembly=RoundedBoxView.Forms.Plugin.Abstractions");
                namespaceResolver1.Add("i18n", "clr-namespace:VelbeTo.LanguageHelpers");
                namespaceResolver1.Add("localApp", "clr-namespace:VelbeTo");
                var xamlTypeResolver1 = new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(
                    namespaceResolver1,
                    typeof(global::VelbeTo.Views.Career.Career.RowTemplate).GetTypeInfo().Assembly
                );
                var service_type3 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                serviceProvider3.Add(service_type3, xamlTypeResolver1);
                // Supplies the position reported in the error if the ReportChipsColor lookup
                // fails.
                xamlServiceProvider1.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(337, 105)));
                // Fails the same ways as the first lookup: a missing key throws here, and a value
                // that is not an IValueConverter throws at the cast.
                var valueProvider1 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)staticResourceExtension1).ProvideValue(serviceProvider3);
                __binding5.Converter = (global::Xamarin.Forms.IValueConverter)valueProvider1;
                __binding5.Path = "Balance";
                var balanceColorBinding = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__binding5).ProvideValue(null) as global::Xamarin.Forms.BindingBase;
                // The balance label's colour comes only from this binding, unlike the fixed white
                // of the other labels. With no binding context, it keeps the label's default
                // colour.
                __label4.SetBinding(global::Xamarin.Forms.Label.TextColorProperty, balanceColorBinding);
                __label4.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
                __label4.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 3);
                __label4.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                __label4.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                __label4.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, balanceFontSize);
                __grid1.Children.Add(__label4);
                // The grid becomes the cell's view only after all four children are in place. The
                // returned cell carries the whole row, including its name scope.
                __nativeviewcell1.View = __grid1;
                return __nativeviewcell1;
            }
        }
    }
}
