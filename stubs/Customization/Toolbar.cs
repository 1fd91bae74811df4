// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections.Specialized;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A toolbar of a menu group: its items, aliases (flyouts name toolbars by alias) and
    /// visibility. A change of its items raises Modified; a rename raises ToolbarNameChanged.
    /// </summary>
    [Serializable]
    public class Toolbar : CustomizationElement, ICustomizationContainer, IAliasContainer
    {
        private ToolbarItemCollection mToolbarItems;
        private AliasCollection mAliases;
        private string mDescription;
        private ToolbarVisible mToolbarVisible;

        [field: NonSerialized]
        public event EventHandler<ToolbarNameChangedEventArgs> ToolbarNameChanged;

        /// <summary>Makes an empty toolbar with a free name and alias ("Toolbar1"...) and adds it to the group's toolbars.</summary>
        public Toolbar(MenuGroup menuGroup) : this((CustomizationElement)menuGroup)
        {
            ToolbarCollection toolbars = menuGroup.Toolbars;
            base.Name = MenuContainers.FreeName("Toolbar", toolbars.IsNameFree);
            Aliases.Add(MenuContainers.FreeAlias(toolbars, Name));
            toolbars.Add(this);
        }

        /// <summary>Makes an empty toolbar that no collection holds yet.</summary>
        protected internal Toolbar(CustomizationElement parent) : base(parent)
        {
        }

        public new MenuGroup Parent
        {
            get { return base.Parent as MenuGroup; }
        }

        /// <summary>The toolbar's name; a change raises ToolbarNameChanged.</summary>
        public override string Name
        {
            get { return base.Name; }
            set
            {
                if (base.Name == value)
                    return;
                base.Name = value;
                ToolbarNameChanged?.Invoke(this, new ToolbarNameChangedEventArgs(this));
            }
        }

        public ToolbarItemCollection ToolbarItems
        {
            get { return mToolbarItems ?? (mToolbarItems = new ToolbarItemCollection(this)); }
        }

        public CustomizationCollection ContainerCollection
        {
            get { return ToolbarItems; }
        }

        public StringCollection Aliases
        {
            get { return mAliases ?? (mAliases = new AliasCollection()); }
            set
            {
                mAliases = MenuContainers.CopyAliases(value);
                SetIsModified();
            }
        }

        public string Description
        {
            get { return mDescription; }
            set
            {
                mDescription = value;
                SetIsModified();
            }
        }

        public ToolbarVisible ToolbarVisible
        {
            get { return mToolbarVisible; }
            set
            {
                mToolbarVisible = value;
                SetIsModified();
            }
        }

        void IAliasContainer.RenameAlias(string oldAlias, string newAlias)
        {
            MenuContainers.RenameAlias(Aliases, oldAlias, newAlias);
        }
    }
}
