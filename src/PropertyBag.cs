/*
 * Publishes a list of property specs to the property grid as a custom type descriptor.
 * GetProperties turns each spec into a descriptor whose attributes come from the spec's category,
 * description, editor, converter and read-only settings. Each descriptor sends reads and writes
 * back through the bag's overridable OnGetValue and OnSetValue; subclasses do the real reads and
 * writes, while the base only raises events. The bag also searches and replaces text in a fixed
 * set of member names, and after an edit it refreshes the tree item's label and flags the edited
 * element as modified. beginTransaction and endTransaction must bracket each write to an element.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.Windows;
using System.Windows.Forms;

namespace EvnoTec.ZaldeLix.Customization
{
  /// <summary>
  /// A base class for custom TypeDescriptors.
  /// </summary>
  [TypeConverter( typeof( ExpandableObjectConverter ) )]
  public partial class PropertyBag : ICustomTypeDescriptor, IPropertyBag
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public PropertyBag( CustomizationSection dirtyMarkContainer )
    {
      // The tree item stays null until SetCurrentTreeViewItem is called, and label refresh is
      // skipped while it is.
      mDirtyMarkContainer = dirtyMarkContainer;
      DefaultProperty = null;
      Properties = new PropertySpecCollection();
    }

    public PropertySpecCollection Properties { get; private set; }

    /// <summary>
    /// Member name of the spec the grid selects first; null, or a name that matches no spec, gives
    /// no default.
    /// </summary>
    public string DefaultProperty { get; set; }

    /// <summary>
    /// This event is raised when a PropertySpec is filling in its Value.
    /// The event handler should fulfill the property value if possible.
    /// </summary>    
    public event PropertySpecEventHandler GetValue;

    /// <summary>
    /// This event is raised when a PropertySpec has been defined and is ready for its
    /// Value to be set.  The event handler should attempt to set
    /// the property value if possible.
    /// </summary>    
    public event PropertySpecEventHandler SetValue;

    /// <summary>
    /// This event is raised after the PropertySpec's internal value has been read.
    /// </summary>    
    public event PropertySpecEventHandler AfterGetInternalValue;
    /// <summary>
    /// This event is raised after the PropertySpec's internal value has been set.
    /// </summary>    
    public event PropertySpecEventHandler AfterSetInternalValue;

    /// <summary>
    /// This event is raised just before a PropertySpec's SetValue is invoked, and
    /// should be used if there is some sort of error checking that needs to be done on the underlying
    /// data, prior to setting it with the new user-value, in case the new value is
    /// invalid in the context of the underlying data.
    /// </summary>
    public event PropertySpecEventHandler BeforeSetValue;

    /// <summary>
    /// This event is raised just after a PropertySpec's SetValue has been invoked
    /// </summary>
    public event PropertySpecEventHandler AfterSetValue;

    /// <summary>
    /// Raise the AfterGetInternalValue event.
    /// </summary>
    protected virtual void OnAfterGetInternalValue( PropertySpecEventArgs e )
    {
      // These three raisers skip the event when the spec rejects the arguments, while
      // OnAfterSetValue below always raises it.
      if (e.Property.isValid(e) && AfterGetInternalValue != null)
        AfterGetInternalValue( this, e );
    }
    /// <summary>
    /// Raise the AfterSetInternalValue event.
    /// </summary>
    protected virtual void OnAfterSetInternalValue( PropertySpecEventArgs e )
    {
      if (e.Property.isValid(e) && AfterSetInternalValue != null)
        AfterSetInternalValue( this, e );
    }
    /// <summary>
    /// Raise the BeforeSetValue event.
    /// </summary>
    protected virtual void OnBeforeSetValue( PropertySpecEventArgs e )
    {
      if (e.Property.isValid(e) && BeforeSetValue != null)
        BeforeSetValue( this, e );
    }
    /// <summary>
    /// Raise the AfterSetValue event.
    /// </summary>
    protected virtual void OnAfterSetValue( PropertySpecEventArgs e )
    {
      if (AfterSetValue != null)
        AfterSetValue( this, e );
    }

    /// <summary>
    /// Raise the SetValue event.
    /// </summary>
    protected virtual void OnSetValue( PropertySpecEventArgs e )
    {
      if (SetValue != null)
      {
        SetValue( this, e );
        // Passing no object only refreshes the tree item labels, and nothing is flagged as
        // modified; this happens only when a SetValue handler exists.
        markDirtyAndUpdate( (object)null );
      }
    }

    /// <summary>
    /// Raise the GetValue event.
    /// </summary>
    protected virtual void OnGetValue( PropertySpecEventArgs e )
    {
      if( null != GetValue )
      {
        GetValue( this, e );
      }
    }

    public virtual bool replaceIn( string searchString, string replacementString, 
                                   int iPropertySpec, int iOccurence, 
                                   ArrayList positions, bool includeMenuMacro )
    {
      // The base bag never replaces anything; false tells the caller that no replacement was
      // attempted.
      return false;
    }
    /// <summary>
    /// Replaces the occurrence numbered iOccurence, whose start index is in positions, after
    /// checking case-insensitively that the search text is still there. Non-string values are
    /// converted to text by the spec first and converted back at the end. Example: in "Open file"
    /// with positions [5], replacing "file" by "document" gives "Open document"; the text grows by
    /// 4, so every later position in the list moves 4 places right and stays valid for further
    /// replacements.
    /// </summary>
    protected static object replaceIn2( object oldValue, string searchString, string replacementString,
                                        int iOccurence, ArrayList positions, PropertySpec prop )
    {
      string strOld = oldValue as string;
      bool bConvert = false;
      if( null != oldValue && null == strOld )
      {
        strOld = prop.ConvertToString(oldValue);
        bConvert = true;
      }

      int iPosition = (int)positions[iOccurence];
      int iSearchLength = searchString.Length;
      // If the text at this position no longer matches, the value comes back unchanged, apart from
      // the conversion round trip below.
      if (strOld.Substring( iPosition, iSearchLength ).ToLower() == searchString.ToLower())
      {
        strOld = strOld.Substring( 0, iPosition ) + replacementString + strOld.Substring( iPosition + iSearchLength );
        int iReplacementLength = replacementString.Length;
        if( iSearchLength != iReplacementLength )
        {
          // need to adjust positions of remaining search results
          int iReplacementOffset = iReplacementLength - iSearchLength;

          int cPositions = positions.Count;
          // Only later occurrences shift; earlier positions lie before the edit and stay correct.
          for (int i = iOccurence+1; i < cPositions; ++i)
          {
            int adjustPos = (int)positions[i];
            adjustPos += iReplacementOffset;
            positions[i] = adjustPos;
          }
        }
        oldValue = strOld;
      }
      
      // strings may be converted to differnt types in ConvertFromString function, now for
      // replace we need put strings to origin so string can be search another time.
      if (bConvert)
      {
        // Turns the edited text back into the member's own type, so the value that is written back
        // has the same type it was read with.
        oldValue = prop.ConvertFromString(strOld);
      }
      
      return oldValue;
    }

    public void markDirtyAndUpdate( object cuiObject )
    {
      markDirtyAndUpdate( mDirtyMarkContainer, mTreeViewItem, cuiObject );
    }

    /// <summary>
    /// Refreshes the tree item's label, and for a shortcut-key item also the labels of its siblings
    /// through the parent. A versionable element gets a new revision and fires its modified event,
    /// and an edited Macro's parent is reported to the main window when one exists. Any other
    /// element is only flagged as modified. The versionable check comes first, so an object that
    /// passes it never reaches the second branch.
    /// </summary>
    public static void markDirtyAndUpdate( CustomizationSection custSection,
                                           CUITVItem item, object cuiObject )
    {
      if( null != item )
      {
        item.UpdateLabel();
      }
      if( item is ShortcutKeyTVItem )
      {
        item?.Parent?.updateSubItemLabels();
      }
      if (cuiObject != null && cuiObject is VersionableElement)
      {
        VersionableElement ve = cuiObject as VersionableElement;
        ve.SetRevision();
        ve.FireModifiedEvent();
        if (MainWindow.Instance != null)
        {
          Macro m = cuiObject as Macro;
          if (m != null)
            MainWindow.Instance.ReportEditedMacros(m.Parent);
        }
      }
      else if (cuiObject != null && cuiObject is ElementBase)
      {
        ElementBase ent = cuiObject as ElementBase;
        ent.SetIsModified();
      }
    }

    /// <summary>
    /// Takes the source object and sets this instance of PropertyBagWithObject to listen for progress events on it
    /// </summary>
    /// <param name="cuiObject"></param>
    protected void beginTransaction( object cuiObject )
    {
      // Each begin adds one image-update subscription that endTransaction removes, so begin and
      // end must be paired, as setMemberValue's finally block does.
      IImageContainer imgCtr = cuiObject as IImageContainer;
      if( null != imgCtr )
      {
        imgCtr.ImageUpdated += new ImageUpdatedEventHandler( ImageContainer_ImageUpdated );
      }
      if( cuiObject != null && cuiObject is Macro)
      {
        Macro m = cuiObject as Macro;
        m.prepForUpdate();
      }
    }
    
    /// <summary>
    /// Removes this instance's event listeners from the source object.
    /// </summary>
    /// <param name="cuiObject"></param>
    protected void endTransaction( object cuiObject )
    {
      IImageContainer imgCtr = cuiObject as IImageContainer;
      if( null != imgCtr )
      {
        imgCtr.ImageUpdated -= new ImageUpdatedEventHandler( ImageContainer_ImageUpdated );
      }
    }

    /// <summary>
    /// An image of the edited object changed during a transaction: marks that object dirty and
    /// refreshes its tree item.
    /// </summary>
    private void ImageContainer_ImageUpdated( object sender, EventArgs e )
    {
      markDirtyAndUpdate( sender );
    }

    /// <summary>
    /// Shared by all bags; a spec is searched only when its member name equals one of these
    /// exactly, with case counting.
    /// </summary>
    internal static ArrayList PropertyNamesToSearch { get; private set; } = 
      new ArrayList(new string[] { "Name", "Description", "HelpString", "Command", "Aliases" });
    /// <summary>
    /// Returns null when nothing matches, otherwise a flat list of pairs, each spec followed by its
    /// own results, e.g. [nameSpec, nameHits, commandSpec, commandHits]; specs backed by a Macro
    /// are skipped unless includeMenuMacro is set.
    /// </summary>
    public ArrayList searchFor( string searchString, bool ignoreCase, bool includeMenuMacro )
    {
      ArrayList alResults = null;
      foreach( PropertySpecWithMemberName propSpec in Properties )
      {
        if( PropertyNamesToSearch.Contains( propSpec.MemberName ) )
        {
          if(includeMenuMacro || !isReferencedProperty( propSpec ))
          {
            ArrayList subResults = propSpec.searchFor( searchString, ignoreCase );
            if( null != subResults )
            {
              if( null == alResults )
              {
                alResults = new ArrayList();
              }
              alResults.Add( propSpec );
              alResults.Add( subResults );
            }
          }
        }
      }
      return alResults;
    }
    /// <summary>
    /// A property counts as referenced when its source object is a Macro; such properties are left
    /// out of search and replace unless macros are included.
    /// </summary>
    protected bool isReferencedProperty( PropertySpec p )
    {
      object sourceObj = sourceObjectFor( p );
      return ( sourceObj is Macro );
    }
    /// <summary>
    /// A spec that carries its own object wins; otherwise the bag's wrapped object is used, which
    /// requires this bag to be a PropertyBagWithObject.
    /// </summary>
    protected object sourceObjectFor( PropertySpec p )
    {
      if( p is PropertySpecWithMemberNameAndObject )
      {
        return ( ( PropertySpecWithMemberNameAndObject )p ).Obj;
      }
      return ( ( PropertyBagWithObject )this ).Object;
    }

    #region Section - ICustomTypeDescriptor
    /// <summary>
    /// Get the attributes for the current Bag.
    /// </summary>
    /// <remarks>
    /// Many TypeConverters will want to provide UITypeEditors via this method.  The property grid
    /// will invoke this method -- not GetEditor() -- when it needs to know the UITypeEditor for
    /// any of the Bag's properties.
    /// </remarks>
    AttributeCollection ICustomTypeDescriptor.GetAttributes()
    {
      // Passing true makes TypeDescriptor return this class's own metadata without calling back
      // into this custom descriptor.
      return TypeDescriptor.GetAttributes( this, true );
    }
    String ICustomTypeDescriptor.GetClassName()
    {
      return TypeDescriptor.GetClassName( this, true );
    }
    String ICustomTypeDescriptor.GetComponentName()
    {
      return TypeDescriptor.GetComponentName( this, true );
    }
    TypeConverter ICustomTypeDescriptor.GetConverter()
    {
      return TypeDescriptor.GetConverter( this, true );
    }
    EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
    {
      return TypeDescriptor.GetDefaultEvent( this, true );
    }
    PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
    {
      // Fulfill if possible
      PropertySpec prop = null;
      // The default is matched by member name, not by display name, and its descriptor gets no
      // extra attributes.
      if( DefaultProperty != null )
      {
        // Is our DefaultProperty one of the ones contained in our collection?
        int index = Properties.IndexOfMemberName( DefaultProperty );
        if( index >= 0 )
          prop = Properties[ index ];
      }

      // Create a custom property using the object
      if( prop != null )
        return new PropertySpecDescriptor( prop, this, prop.Name, null );
      else
        return null;
    }
    object ICustomTypeDescriptor.GetEditor( Type editorBaseType )
    {
      return TypeDescriptor.GetEditor( this, editorBaseType, true );
    }
    
    EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
    {
      return TypeDescriptor.GetEvents( this, true );
    }
    EventDescriptorCollection ICustomTypeDescriptor.GetEvents( Attribute[] attributes )
    {
      return TypeDescriptor.GetEvents( this, attributes, true );
    }

    // Simple wrapper to keep the PropertySpecCollection as the primary metaphor
    // for PropertyBag.GetProperties.
    PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
    {
      // An empty filter asks the overload below for the full list.
      return ( ( ICustomTypeDescriptor )this ).GetProperties( new Attribute[ 0 ] );
    }

    // This is the method that does most of the work
    PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties( Attribute[] attributes )
    {
      // Create a collection object to hold property descriptors
      ArrayList propDescriptors = new ArrayList();

      // Every spec gets exactly one descriptor, in collection order.
      foreach( PropertySpec prop in Properties )
      {
        // Create an array of the attributes -- we'll need to build this
        // slightly differently for each PropertySpec, depending on which
        // of its attributes are non-null and/or non-default.
        ArrayList attribs = new ArrayList();
        if( ( null != prop.Category ) && ( 0 < prop.Category.Length ) )
          attribs.Add( new CategoryAttribute( prop.Category ) );
        if( ( null != prop.Description ) && ( 0 < prop.Description.Length ) )
          attribs.Add( new DescriptionAttribute( prop.Description ) );

        // An editor is attached only to writable specs; read-only specs get none.
        if( ( prop.ReadOnly == false ) && ( prop.EditorTypeName != null ) && ( prop.EditorTypeName.Length > 0 ) )
          attribs.Add( new EditorAttribute( prop.EditorTypeName, typeof( System.Drawing.Design.UITypeEditor ) ) );
        if( ( prop.ConverterTypeName != null ) && ( prop.ConverterTypeName.Length > 0 ) )
          attribs.Add( new TypeConverterAttribute( prop.ConverterTypeName ) );
        if( prop.ReadOnly )
          attribs.Add( new ReadOnlyAttribute( true ) );
        // Attributes the spec supplies itself come last, after the ones derived from its settings.
        if( ( prop.Attributes != null ) && ( prop.Attributes.Length > 0 ) )
          attribs.AddRange( prop.Attributes );

        Attribute[] attrs = ( Attribute[] )attribs.ToArray( typeof( Attribute ) );

        // Create a new property descriptor for the property item, and add
        // it to the collection.
        PropertySpecDescriptor pd = new PropertySpecDescriptor( prop, this, prop.Name, attrs );
        propDescriptors.Add( pd );
      }

      // Convert the list of PropertyDescriptors to a collection that the
      // ICustomTypeDescriptor can use, and return it.
      PropertyDescriptor[] props = ( PropertyDescriptor[] )propDescriptors.ToArray( typeof( PropertyDescriptor ) );
      return new PropertyDescriptorCollection( props );
    }
    object ICustomTypeDescriptor.GetPropertyOwner( PropertyDescriptor pd )
    {
      // The bag owns every descriptor, which is why the descriptors call back into the bag rather
      // than into the component.
      return this;
    }
    #endregion

    #region Section - Methods to add strongly typed property specs to the bag
    /// <summary>
    /// Each overload adds a spec bound to its own source object, so one bag can show members of
    /// several objects; sourceObjectFor then uses that object instead of the bag's.
    /// </summary>
    public void AddProperty( object obj, string memberName, string name, Type type, string category, string description, object defaultValue )
    {
      Properties.Add( new PropertySpecWithMemberNameAndObject( obj, memberName, name, type, category, description, defaultValue ) );
    }

    public void AddProperty( object obj, string memberName, string name, Type type, string category, string description, object defaultValue, bool readOnly )
    {
      Properties.Add( new PropertySpecWithMemberNameAndObject( obj, memberName, name, type, category, description, defaultValue, readOnly ) );
    }

    public void AddProperty( object obj, string memberName, string name, Type type, string category, string description, object defaultValue, string typeEditor, PropertyConverters converter )
    {
      Properties.Add( new PropertySpecWithMemberNameAndObject( obj, memberName, name, type, category, description, defaultValue, typeEditor, converter ) );
    }

    public void AddProperty( object obj, string memberName, string name, Type type, string category, string description, object defaultValue, string typeEditor, PropertyConverters converter, bool readOnly )
    {
      Properties.Add( new PropertySpecWithMemberNameAndObject( obj, memberName, name, type, category, description, defaultValue, typeEditor, converter, readOnly ) );
    }

    public void AddProperty( object obj, string memberName, string name, Type type, string category, string description, object defaultValue, string typeEditor, PropertyConverters converter, string validator )
    {
      Properties.Add( new PropertySpecWithMemberNameAndObject( obj, memberName, name, type, category, description, defaultValue, typeEditor, converter, validator ) );
    }

    public void AddProperty( object obj, string memberName, string name, Type type, string category, string description, object defaultValue, string typeEditor, PropertyConverters converter, string validator, bool readOnly )
    {
      Properties.Add( new PropertySpecWithMemberNameAndObject( obj, memberName, name, type, category, description, defaultValue, typeEditor, converter, validator, readOnly ) );
    }
    #endregion

    /// <summary>
    /// The section passed to the constructor, exposed through CustSection.
    /// </summary>
    protected CustomizationSection mDirtyMarkContainer = null;
    /// <summary>
    /// Item whose label is refreshed after edits; it stays null until SetCurrentTreeViewItem is
    /// called.
    /// </summary>
    protected CUITVItem mTreeViewItem = null;

    /// <summary>
    /// For a PropertyBagWithObject only the wrapped object's exact type counts, and its specs are
    /// not examined; other bags match when any spec's own object has exactly this type. Derived
    /// types never match, and a null type gives false.
    /// </summary>
    internal bool BagContainsType( Type type )
    {
      bool contains = false;
      if( null == type ) 
      {
        return contains;
      }

      if( this is PropertyBagWithObject )
      {
        PropertyBagWithObject pbwo = this as PropertyBagWithObject;
        if( null != pbwo.Object &&
            pbwo.Object.GetType() == type)
        {
          contains = true;
        }
        return contains;
      }

      foreach( PropertySpec pspec in Properties )
      {
        if( pspec is PropertySpecWithMemberNameAndObject )
        {
          PropertySpecWithMemberNameAndObject pswmn = pspec as PropertySpecWithMemberNameAndObject;
          if( null != pswmn.Obj &&
              pswmn.Obj.GetType() == type)
          {
            return true;
          }
        }
      }

      return contains;
    }

    internal CustomizationSection CustSection
    {
      get { return mDirtyMarkContainer; }
    }

    internal CUITVItem TreeViewItem
    {
      get { return mTreeViewItem; }
    }

    internal void SetCurrentTreeViewItem( CUITVItem item )
    {
      mTreeViewItem = item;
    }

    /// <summary>
    /// A simple class for managing a sortable list of properties.
    /// </summary>
    [Serializable()]
    public class PropertySpecCollection : IList
    {
      public int Count { get { return innerArray.Count; } }

      public bool IsFixedSize { get { return false; } }
      public bool IsReadOnly { get { return false; } }
      public bool IsSynchronized { get { return false; } }

      /// <summary>
      /// Returns null, so there is no object here to lock on.
      /// </summary>
      object ICollection.SyncRoot { get { return null; } }

      public PropertySpec this[int index]
      {
        get { return (PropertySpec) innerArray[index]; }
        set { innerArray[index] = value; }
      }

      ArrayList innerArray;

      public PropertySpecCollection() { innerArray = new ArrayList(); }

      public int Add(PropertySpec value) { return innerArray.Add( value ); }
      public void AddRange(PropertySpec[] array) { innerArray.AddRange( array ); }
      public void Clear() { innerArray.Clear(); }
      public bool Contains(PropertySpec item) { return innerArray.Contains(item); }
      public void CopyTo(PropertySpec[] array) { innerArray.CopyTo( array ); }
      public void CopyTo(PropertySpec[] array, int index) { innerArray.CopyTo( array, index ); }

      public IEnumerator GetEnumerator() { return innerArray.GetEnumerator(); }

      public int IndexOf( PropertySpec value ) { return innerArray.IndexOf(value); }
      /// <summary>
      /// Find the index of the propspec associated which a memberName.
      /// </summary>
      /// <param name="memberName">memberName to find.</param>
      /// <returns>Index of the propspec with the given member name.</returns>
      public int IndexOfMemberName( string memberName )
      {
        // A linear scan that returns the first spec whose member name matches with case-sensitive
        // ordinal comparison; specs without a member name are passed over, and -1 means no match.
        int n = innerArray.Count;
        for( int i = 0; i < n; ++i )
        {
          PropertySpecWithMemberName pswm = innerArray[ i ] as PropertySpecWithMemberName;
          if( null != pswm &&
              pswm.MemberName == memberName )
          {
            return i;
          }
        }
        return -1;
      }
      /// <summary>
      /// A null name and a name with no match both give null instead of throwing.
      /// </summary>
      internal PropertySpec GetProperty(string propertyName)
      {
        if (propertyName == null)
          return null;

        int idx = this.IndexOfMemberName(propertyName);
        if (idx >= 0)
        {
          return innerArray[idx] as PropertySpec;
        }
        return null;
      }
      public void Insert(int index, PropertySpec value) { innerArray.Insert( index, value ); }
      public void Remove(PropertySpec obj) { innerArray.Remove( obj ); }
      public void RemoveAt(int index) { innerArray.RemoveAt( index ); }

      /// <summary>
      /// Convert the spec collection to an array.
      /// </summary>
      /// <returns>A new array of specs.</returns>
      public PropertySpec[] ToArray() { return ( PropertySpec[] )innerArray.ToArray( typeof( PropertySpec ) ); }

      /// <summary>
      /// The array must be a PropertySpec array, or the cast throws InvalidCastException.
      /// </summary>
      void ICollection.CopyTo( Array array, int index ) { CopyTo( ( PropertySpec[] )array, index ); }

      /// <summary>
      /// These non-generic members cast and forward to the typed ones, so an item of any other type
      /// throws InvalidCastException.
      /// </summary>
      int IList.Add( object value ) { return Add( (PropertySpec)value ); }
      bool IList.Contains( object obj ) { return Contains( ( PropertySpec )obj ); }
      int IList.IndexOf( object obj ) { return IndexOf( ( PropertySpec )obj ); }
      void IList.Insert( int index, object value ) { Insert( index, ( PropertySpec )value ); }
      void IList.Remove( object value ) { Remove( ( PropertySpec )value ); }

      object IList.this[int index]
      {
        get { return this[index]; }
        set { this[index] = (PropertySpec)value; }
      }
    }

    /// <summary>
    /// Adapter handed to the grid for one spec: every read and write goes through the owning bag,
    /// so the bag's overrides decide where the values really live.
    /// </summary>
    private class PropertySpecDescriptor : PropertyDescriptor
    {
      internal PropertyBag Bag { get; private set;}
      internal PropertySpec Item { get; private set; }

      // Constructor
      public PropertySpecDescriptor( PropertySpec item, PropertyBag bag, string name, Attribute[] attrs )
        : base( name, attrs )
      {
        Bag = bag;
        Item = item;
      }

      // Implementation of abstract methods
      public override bool CanResetValue( object component )
      {
        // we can only reset the value if the default != null
        // and has been overridden.
        if( Item.DefaultValue == null )
          return false;

        // A reset is offered only when a default exists and the current value differs from it.
        return !object.Equals( GetValue( component ), Item.DefaultValue );
      }
      public override object GetValue( object component )
      {
        // Fire the GetValue event and return the value
        PropertySpecEventArgs e = new PropertySpecEventArgs( Item, null, Bag );
        // The arguments start with a null value and end up holding whatever the bag's handlers and
        // overrides put there.
        Bag.OnGetValue( e );
        return e.Value;
      }
      public override void ResetValue( object component )
      {
        SetValue( component, Item.DefaultValue );
      }
      public override void SetValue( object component, object value )
      {
        // Any exception from the write is caught and discarded, so a failed write never reaches
        // the grid.
        try
        {
          PropertySpecEventArgs e = new PropertySpecEventArgs( Item, value, Bag );
          Bag.OnSetValue( e );
        }
        catch( Exception )
        {
        }
      }
      public override bool ShouldSerializeValue( object component )
      {
        object val = GetValue( component );
        // A value is serialized only when a default exists and a non-null value differs from it.
        if( Item.DefaultValue == null )
          return false;
        if( val == null )
          return false;

        return !val.Equals( Item.DefaultValue );
      }

      // Property overrides
      public override Type ComponentType
      {
        get { return Item.GetType(); }
      }
      public override bool IsReadOnly
      {
        get { return Item.ReadOnly; }
      }
      public override Type PropertyType
      {
        // Type.GetType returns null when the name cannot be resolved, so the spec's type name must
        // be resolvable from this assembly or be assembly-qualified.
        get { return Type.GetType( Item.TypeName ); }
      }
    }
  }
}
