/*
 * Builds a price grid for a product, with one column per plan and one row per vendor, showing a
 * checkbox, a text label or an empty placeholder in each cell. Init first gathers the plan names
 * as column headers, then lays out each vendor's cells and wraps that vendor's checkboxes in a
 * private VendorViewModel kept in _core. Checkbox clicks run on the main thread, clear every
 * checkbox and then check the clicked one, so each click leaves only that price selected. When
 * layout is done, the cheapest price of the first vendor is checked by default, and SelectedVendor
 * and SelectedPrice read the current choice back from _core.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorPriceTable : ContentView
    {
        public VendorPriceTable()
        {
            InitializeComponent();

            HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        /// <summary>
        /// Init fills this list. The click handlers and the Selected properties scan it for checked
        /// boxes.
        /// </summary>
        List<VendorViewModel> _core = new List<VendorViewModel>();
        
        public void Init(ProductViewModel _model, bool textOnly = false, bool isPopup = false)
        {
            try
            {
                var headers = new List<string>();

                textColor = _model?.Category == ProductCategoryEnum.Movie ? Color.White : Constant.COLOR_DARK_PRIMARY;

                textColor = isPopup ? Constant.COLOR_DARK_PRIMARY : textColor;    

                providerLabel.TextColor = textColor;
                
                // Collects distinct plan names in the order they are first seen. If VendorList is
                // null, the foreach throws, and the outer catch logs the error and leaves the
                // table empty.
                foreach (var item in _model?.Product?.VendorList)
                    foreach (var plan in item?.PriceList)
                        if (!headers.Contains(plan?.PlanName))
                            headers.Add(plan?.PlanName);

                headers = headers.ToList();

                int count = 0;
            
                // Each header goes in row 1. The closure captures count, which is only incremented
                // inside the posted actions. Those actions run in the order they were posted, so
                // the headers land in columns 0, 1, 2 and so on.
                foreach (var item in headers)
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            VendorPriceList.Children.Add(new ColumnHeader(item, textColor), count, 1);

                            count += 1;
                        }
                        catch(Exception e) {}
                        
                    });

                _model.Product.VendorList = _model?.Product?.VendorList?.ToList();
                    
                // The separator lines span every plan column.
                Grid.SetColumnSpan(line1, headers.Count());
                Grid.SetColumnSpan(line2, headers.Count());

                // i counts cells across all vendors, so i % headers.Count gives the column and 3 +
                // i / headers.Count gives the row. With 3 plans, the second vendor's first cell
                // has i = 3, which puts it in column 0, row 4.
                int i = 0;

                foreach (var item in _model?.Product?.VendorList)
                {
                    
                    var vm = new VendorViewModel(item);
                    
                    VendorNameLayout.Children.Add(new Column(item?.VendorName, textColor, 14));

                    foreach (var colHeader in headers)
                    {
                        // Matches the vendor's price to the column by plan name.
                        var pricelist = item?.PriceList?.FirstOrDefault(x => x.PlanName == colHeader);

                        if (pricelist != null)
                        {
                            if (!textOnly)
                            {
                                // ClassId holds the plan name, and SelectedPrice uses it to map a
                                // checked box back to its price entry.
                                var radio = new CheckBox(pricelist?.Price, 12)
                                {
                                    ClassId = pricelist?.PlanName,
                                    HorizontalOptions = LayoutOptions.Center
                                };

                                radio.Clicked = () =>
                                {
                                  Device.BeginInvokeOnMainThread(()=>
                                  {
                                      try{
                                          // Unchecking every box in every vendor before checking
                                          // the clicked one keeps a single selection across the
                                          // whole table. Any exceptions are swallowed.
                                          foreach (var vendorModel in _core)
                                              foreach (var chk in vendorModel?.Checkboxs)
                                                  chk?.Uncheck();

                                          radio?.Check();
                                      }catch(Exception e){}
                                      
                                  });  
                                };

                                vm.Checkboxs.Add(radio);

                                VendorPriceList.Children.Add(radio, i % headers.Count, 3 + i / headers.Count);
                            }
                            else
                            {
                                VendorPriceList.Children.Add(new Label()
                                {
                                    Text = pricelist.Price,
                                    TextColor = textColor,
                                    FontSize = 10,
                                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                                    Margin = new Thickness(5, 10, 5, 10),
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center
                                },i % headers.Count, 3 + i / headers.Count);
                            }

                        }
                        else
                        {
                            // Fills the cell when this vendor has no price for the plan. i still
                            // advances below, so the vendor's later cells stay in their columns.
                            VendorPriceList.Children.Add(new StackLayout()
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand
                            },i % headers.Count, 3 + i / headers.Count);
                        }

                        i++;
                        
                        
                        _core.Add(vm);
                    }

                    
                    
                    
                }
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("VendorPriceTable Init() " + e, true);
            }
           
            // Parses the Text of the first view model's checkboxes with StringHelpers.ToAmount and
            // checks the lowest. For example, given "5.00" and "3.50", the "3.50" box is checked.
            // In textOnly mode there are no checkboxes, so nothing is selected.
            try
            {
                _core?.FirstOrDefault()?.Checkboxs.Select(x => new {control = x, amount = StringHelpers.ToAmount(x.Text)})
                    .OrderBy(x => x.amount).FirstOrDefault()?.control?.Check();
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("VendorPriceTable Init() " + e, true);
            }
            
            
        }

        /// <summary>
        /// Returns the first view model that has a checked box, or null if nothing is checked.
        /// </summary>
        public ProductVendor SelectedVendor => _core?.Where(x => x.HasSelectedItem).FirstOrDefault()?.Vendor;
        public ProductVendorPrice SelectedPrice => _core?.Where(x => x.HasSelectedItem).FirstOrDefault()?.SelectedPrice;

        Color textColor = Constant.COLOR_DARK_PRIMARY; 

        private class VendorViewModel
        {
            public ProductVendor Vendor { get; set; }
            public List<CheckBox> Checkboxs { get; set; }

            public VendorViewModel(ProductVendor vendor)
            {
                Vendor = vendor;
                Checkboxs = new List<CheckBox>();
            }

            /// <summary>
            /// True when at least one of this vendor's checkboxes is checked.
            /// </summary>
            public bool HasSelectedItem => Checkboxs?.Where(x=>x.Checked).FirstOrDefault() != null;

            public ProductVendorPrice SelectedPrice
            {
                get
                {
                    // The checked box's ClassId is the plan name, and it is looked up again in
                    // this vendor's PriceList.
                    var plan = Checkboxs?.Where(x => x.Checked).FirstOrDefault()?.ClassId;

                    return Vendor?.PriceList?.FirstOrDefault(x => x.PlanName == plan);
                }
            }

            /// <summary>
            /// Posts each uncheck to the main thread separately, so the boxes can still be checked
            /// when this method returns.
            /// </summary>
            public void UncheckAll()
            {
                foreach (var chk in Checkboxs)
                    Device.BeginInvokeOnMainThread(()=>{ chk?.Uncheck();});
            }
        }

        
    }
}
