/*
 * Exposes one wrapped object's public fields and properties to the property grid by reflection,
 * finding each value through the member name its spec carries. A read raises the base GetValue
 * event and then takes the value by reflection. A write raises BeforeSetValue and stops if a
 * handler marked the arguments invalid; otherwise it raises the base SetValue event, writes by
 * reflection between a begin and end transaction, and finishes with AfterSetValue.
 * Search-and-replace reads the current member value, rewrites one occurrence through the shared
 * helper and writes it back the same way.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

namespace EvnoTec.ZaldeLix.Customization
{
  /// <summary>
  /// A concrete PropertyBag with an embedded source object.
  /// This is useful since the object can be associated with the Bag directly, instead of requiring the
  /// client to associate a source object with each PropertySpec added to the Bag.  If a Bag's PropertySpecs
  /// can be fulfilled by one object, that makes this class useful.  The client need only bind a PropertySpec to
  /// a member name.
  /// </summary>
  public class PropertyBagWithObject : PropertyBag
  {
    /// <summary>
    /// The wrapped object, set once by the constructor and used by every lookup; reads and writes
    /// call GetType on it, so it must not be null by then.
    /// </summary>
    internal object Object
    {
      get;
      private set;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public PropertyBagWithObject(object obj, CustomizationSection dirtyMarkContainer):base(dirtyMarkContainer) 
    {
      Object = obj;
    }

    /// <summary>
    /// Get the value of a public field or property with the specified name
    /// in the specified type.
    /// </summary>
    /// <remarks>
    /// This method calls the OnGetValue method to give the client a chance to
    /// handle the request, then fulfills the property value by reflection.
    /// Property lookup is case-insensitive.
    /// </remarks>
    protected override void OnGetValue(PropertySpecEventArgs e)
    {
      base.OnGetValue(e);
      // Every spec in this bag must carry a member name; the cast throws InvalidCastException for
      // any other spec type.
      string memberName = ((PropertySpecWithMemberName)e.Property).MemberName;

      // We don't care about e.Value returned by the event, if any, because
      // the spec is providing a reflected name that is used to find the value.
      e.Value = getMemberValue(memberName);
    }

    /// <summary>
    /// Fields are tried before properties, both matched case-insensitively among public instance
    /// and static members; null is returned both when no member matches and when the member holds
    /// null.
    /// </summary>
    protected object getMemberValue(string memberName)
    {
      Type typeInfo = Object.GetType();

      FieldInfo fieldInfo = typeInfo.GetField(memberName, memberAccess);
      if (fieldInfo != null)
        return fieldInfo.GetValue(Object);


      PropertyInfo propInfo = typeInfo.GetProperty(memberName, memberAccess);
      if (propInfo != null)
        return propInfo.GetValue(Object, null);
      return null;
    }

    /// <summary>
    /// Set the value of a public field or property with the specified name
    /// in the specified type.
    /// </summary>
    /// <remarks>
    /// This method calls the OnSetValue method to give the client a chance to
    /// handle the request, then sets the property value by reflection.
    /// Lookups are case-insensitive.
    /// </remarks>
    protected override void OnSetValue(PropertySpecEventArgs e)
    {
      OnBeforeSetValue( e );

      // A BeforeSetValue handler cancels the write by setting Invalid; then neither the SetValue
      // event, the reflection write nor AfterSetValue happens.
      if (e.Invalid)
      {
        return;
      }

      base.OnSetValue(e);
      string memberName = ((PropertySpecWithMemberName)e.Property).MemberName;
      setMemberValue(memberName, e.Value);
      OnAfterSetValue( e );
    }

    private void setMemberValue( string memberName, object newValue )
    {
      // Subscribes the image-update handler and prepares a Macro for update; the finally block
      // undoes the subscription even when the write throws.
      beginTransaction(Object);
      try
      {
        Type typeInfo = Object.GetType();
        FieldInfo fieldInfo = typeInfo.GetField(memberName, memberAccess);
        if (fieldInfo != null)
        {
          fieldInfo.SetValue(Object, newValue);
        }
        else
        {
          PropertyInfo propInfo = typeInfo.GetProperty(memberName, memberAccess);
          if (propInfo != null)
          {
            // special case int->bool mapping.
            if (typeof(int) == propInfo.PropertyType && typeof(bool) == newValue.GetType())
              newValue = (bool)newValue ? 1 : 0;
            propInfo.SetValue(Object, newValue, null);
          }
        }
        // Reached only when the write did not throw; a member name that matches nothing still
        // marks the object as modified.
        markDirtyAndUpdate( Object );
      }
      finally
      {
        endTransaction( Object );
      }
    }

    public override bool replaceIn( string searchString, string replacementString,
                                    int iPropertySpec, int iOccurence, ArrayList positions,
                                    bool includeMenuMacro )
    {
      PropertySpecWithMemberName prop = (PropertySpecWithMemberName)Properties[ iPropertySpec ];
      // True when the spec is not backed by a Macro, or when macros are included; the same flag is
      // returned so the caller knows whether a replacement was attempted.
      bool beganTransaction = includeMenuMacro || !isReferencedProperty( prop );
      if (beganTransaction)
      {
        string memberName = prop.MemberName;
        object oldValue = getMemberValue( memberName );
        
        object newValue = replaceIn2( oldValue, searchString, replacementString, 
                                      iOccurence, positions, prop );

        // For an alias collection the rewritten value comes back as an array; the collection is
        // refilled in place, so no transaction runs and the object is not marked modified here,
        // and if the value is not an array nothing is written.
        if( oldValue is AliasCollection )
        {
          AliasCollection col = oldValue as AliasCollection;
          Array stringArr = newValue as Array;
          if( col != null && null != stringArr )
          {
            // special case for aliases - the property spec is backed by a string,
            // but the value is an AliasCollection, which can't be built from an
            // array of strings, so we clear it and add them all individually.
            col.Clear();
            foreach ( string s in stringArr )
            {
              col.Add( s );
            }
            return beganTransaction;
          }
        }
        else
        {
          setMemberValue( memberName, newValue );
        }
      }

      return beganTransaction;
    }

    /// <summary>
    /// Static members are included, so a static field with the spec's name is read and written like
    /// an instance one.
    /// </summary>
    private const BindingFlags memberAccess =
                         BindingFlags.IgnoreCase | BindingFlags.Instance |
                         BindingFlags.Static | BindingFlags.Public;
  }

}
