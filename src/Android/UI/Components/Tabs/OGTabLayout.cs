using System;
using System.Linq;
using Android.Content;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Freed.Android.UI;
using Freed.Core.Attributes;
using Google.Android.Material.Tabs;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;
using ViewPager = AndroidX.ViewPager.Widget.ViewPager;

namespace TorbeZo.Android.UI.Components.Tabs
{
    /// <summary>
    /// A class that handles and manages all tabs bottom bar
    /// </summary>
    internal class OGTabLayout<TTabView> : TabLayout, TabLayout.IOnTabSelectedListener where TTabView : OGTabItem
    {
        /// <summary>
        /// Stays null until SetupWithViewPager is given a caching MvvmCross adapter; AddTab needs
        /// it.
        /// </summary>
        private MvxCachingFragmentStatePagerAdapter? _adapter;

        /// <summary>
        /// Action called on tab selected
        /// </summary>
        public Action<TTabView>? OnTabSelectedAction { get; set; }

        public OGTabLayout(Context context) : base(context)
        {
            TabMode = ModeFixed;
            TabGravity = GravityFill;
            
            AddOnTabSelectedListener(this);
        }

        public override void SetupWithViewPager(ViewPager viewPager)
        {
            // The base call adds tabs through AddTab, which needs _adapter, so it is assigned
            // first.
            if (viewPager?.Adapter is MvxCachingFragmentStatePagerAdapter adapter)
            {
                _adapter = adapter;
            }

            base.SetupWithViewPager(viewPager);
        }

        public static TabViewModelAttribute? GetTabAttribute(Type type)
        {
            return type.GetCustomAttributes(typeof(TabViewModelAttribute), true).FirstOrDefault() as TabViewModelAttribute;
        }

        public override void AddTab(Tab? tab, int position, bool setSelected)
        {
            // Tab content comes from the fragment request at the same index as the pager page.
            var viewModelRequest = _adapter?.FragmentsInfo[position]?.Request;
            var viewModelType = viewModelRequest?.ViewModelType;

            if (viewModelType == null)
            {
                // Without a view model type the tab is never added, so pages and tabs can fall out
                // of step.
                return;
            }
            
            var attribute = GetTabAttribute(viewModelType);
            // Padding is cleared before the attribute check, so it applies even to tabs that are
            // then dropped.
            tab.View.SetPadding(0, 0, 0, 0);
            
            if (attribute == null)
            {
                return;
            }
            
            tab.SetCustomView(CreateCustomView(attribute, viewModelRequest, position, _adapter.Count));
            
            base.AddTab(tab, position, setSelected);
        }

        protected virtual TTabView CreateCustomView(TabViewModelAttribute attribute, MvxViewModelRequest viewModelRequest, int position, int total)
        {
            var view = ViewBuilder.CreateView<TTabView>(Context);
            view.SetContent(attribute, position);

            return view;
        }
        
        public void OnTabReselected(Tab? tab)
        {
        }

        public void OnTabSelected(Tab? tab)
        {
            if (tab?.CustomView is not TTabView view)
            {
                return;
            }
            
            // The action runs before the view is marked selected, so it sees the previous visual
            // state.
            OnTabSelectedAction?.Invoke(view);
            
            view.Selected = true;
        }

        public void OnTabUnselected(Tab? tab)
        {
            if (tab?.CustomView is not TTabView view)
            {
                return;
            }

            view.Selected = false;
        }
    }
}
