/*
 * Wraps one ItemMenu row of the user menu and exposes its icon, colour, name and extra icon list
 * for binding. Running the row's command pushes a page onto the app's main page. A ready-made Page
 * on the item takes priority over TargetType, which is instead instantiated through its
 * parameterless constructor on every tap.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class MenuDelUsuarioItemViewModel : ViewModelBase
    {
        public ItemMenu itemMenu { get; set; }


        public MenuDelUsuarioItemViewModel(ItemMenu itemMenu) 
        {
            this.itemMenu = itemMenu;
        }

        public string IconAwesome
        {
            get
            {
                return itemMenu.IconAwesome;
            }
        }

        public string IconAwesomeColor
        {
            get
            {
                return itemMenu.IconAwesomeColor;
            }
        }

        public int WidthColumnIconosVisuales
        {
            get
            {
                // The icon column grows by 31 units per extra icon; for example, three social
                // network icons give 93, and an empty list gives 0.
                return itemMenu.SourceIconosVisuales.Count * 31;
            }
        }

        public List<string> SourceIconosVisuales
        {
            get
            {
                return itemMenu.SourceIconosVisuales;
            }
        }

        public string Nombre
        {
            get
            {
                return itemMenu.Nombre;
            }
        }

        /// <summary>
        /// TargetType and Page are writable and raise notifications, so a row can be changed after
        /// it is built.
        /// </summary>
        public Type TargetType
        {
            get
            {
                return itemMenu.TargetType;
            }
            set
            {
                itemMenu.TargetType = value;
                RaisePropertyChanged("TargetType");
            }
        }

        public object Page
        {
            get
            {
                return itemMenu.Page;
            }
            set
            {
                itemMenu.Page = value;
                RaisePropertyChanged("Page");
            }
        }
        
        public ICommand CommandEjecutarOperacion
        {
            get
            {
                return new DelegateCommand(async () => { await this.CommandEjecutarOperacionAsync(); }, null);
            }
        }

        /// <summary>
        /// EJECUTAR UNA OPERACIÓN INDICADA POR EL USUARIO AL SELECCIONAR UNA FILA EN EL MENU.
        /// </summary>
        /// <returns></returns>
        private async Task CommandEjecutarOperacionAsync()
        {
            // Page is checked first, so an item with both values set always reuses the same Page
            // instance. With only TargetType set, a new page is created per tap; with neither set,
            // nothing happens. Either value must be a Xamarin.Forms Page, or the cast throws.
            if(itemMenu.Page != null)
            {
                await Application.Current.MainPage.Navigation.PushAsync((Page)itemMenu.Page);
            }
            else if (itemMenu.TargetType != null)
            {
                await Application.Current.MainPage.Navigation.PushAsync((Page) Activator.CreateInstance(itemMenu.TargetType));
            }
        }
    }
}
