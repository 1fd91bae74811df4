/*
 * Rebuilds the collection from object types parsed from a customization file, keeping only the
 * types the running system can describe. Each entity type's class name is resolved to a runtime
 * class. A type that can't be resolved is kept but disabled. A resolved type is created as a
 * temporary entity in a new database to get its display name and subtype list. The parsed types
 * are updated in place (display names, subtype names and order) and added here, where
 * GetObjectType and ObjectTypeList read them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using EvnoTec.ZaldeLix.DatabaseServices;
using EvnoTec.ZaldeLix.Runtime;

using EvnoTec.ZaldeLix.Internal.PropertyInspector;

namespace EvnoTec.ZaldeLix.Customization
{
  public class ObjectTypeCollectionTree : CollectionBase
  {
    /// <summary>
    /// Returns the live inner list, not a copy, so changes made through it change the collection.
    /// </summary>
    public ArrayList ObjectTypeList
    {
      get
      {
        return InnerList;
      }
    }

    /// <summary>
    /// Returns the first type whose class name equals the argument, with case counting; null
    /// entries are passed over, and null is returned when nothing matches.
    /// </summary>
    public ObjectType GetObjectType( string className )
    {
      foreach( ObjectType ot in this.List )
      {
        if( ot?.ClassName == className )
        {
          return ot;
        }
      }

      return null;
    }

    /// <summary>
    /// Add new object types based on the objectTypes passed as parameter.
    /// The objectTypes parameter is generated when parsing the cui file, it only contains
    /// entities used in the CUI file.
    /// </summary>
    public void AddObjectTypesParsedFromCUIFile( ObjectTypeCollection objectTypes )
    {
      // A null argument leaves the current contents in place; any other call clears them first.
      if( null == objectTypes )
      {
        return;
      }

      EvnoTec.ZaldeLix.Runtime.Dictionary classDictionary = SystemObjects.ClassDictionary;

      List.Clear();

      bool isRolloverTooltipObjectTypeCollection =
        ( objectTypes.Owner?.RolloverTooltipObjectTypes == objectTypes );
      // a mapping from full names to alternate (NLS) ones.
      Dictionary<string, StringCollection> alternateNames = null;

      // A runtime exception from any lookup ends processing; types added before it stay in the
      // collection and later ones are dropped.
      Database db = null;
      try
      {
        // Temporary entities are created in this fresh database only to ask the system for display
        // names and subtypes.
        db = new Database();
        foreach( ObjectType oType in objectTypes )
        {
          // Non-entity types go only through the alternate-name block below and then skip the
          // entity handling.
          if( oType.IsEntityType == false )
          {
            if( null != alternateNames &&
                alternateNames.Count > 0 )
            {
              foreach( KeyValuePair<string, StringCollection> x in alternateNames )
              {
                string partialClassName = x.Key;
                if( partialClassName.CompareTo( oType.ClassName ) == 0 )
                {
                  StringCollection alternateAlternatives = x.Value;

                  StringEnumerator x2 = alternateAlternatives.GetEnumerator();
                  if( ! x2.MoveNext() )
                  {
                    break;
                  }
                  string alternateFirstName = x2.Current;

                  ObjectType linkedType = objectTypes.FindWithName( partialClassName );
                  if( null != linkedType )
                  {
                    linkedType.DisplayName = alternateFirstName;
                    linkedType.IsEntityType = false;

                    while( x2.MoveNext() )
                    {
                      string altName = x2.Current;
                      if( ! x2.MoveNext() )
                      {
                        break;
                      }
                      string guid = x2.Current;
                      bool replaced = false;
                      ObjectPropertyBase objectProp =
                        linkedType.PropCollection?.FindWithGUID( guid );
                      if( null != objectProp )
                      {
                        linkedType.PropCollection.Remove( objectProp );
                        replaced = true;
                      }
                      ObjectProperty gisFeatureProp =
                        new ObjectProperty( linkedType, altName );

                      gisFeatureProp.guid = guid;
                      gisFeatureProp.compareByGuid = true;

                      if( replaced )
                      {
                        gisFeatureProp.state = StateIds.Changed;
                      }

                      linkedType.PropCollection.Add( gisFeatureProp );
                    }

                    if( null != linkedType.PropCollection )
                    {
                      List.Add( linkedType );
                    }
                  }
                }
              }
            }
            continue;
          }
          else
          {
            // Entity is a virtual class and means all the entities. Hide it so users
            // are able to select all objects in current drawing or entire drawing.
            if( oType.ClassName != null &&
                oType.ClassName.CompareTo( "AcDbEntity" ) == 0 )
            {
              oType.IsVisible = false;
            }

            // Two class names are looked up under a different runtime class: zombie entities under
            // the proxy wrapper, and external references under block references.
            RXClass classObject;
            if( string.Compare( oType.ClassName, "AcDbZombieEntity" ) == 0 )
            {
              // select/filter "Proxy Entities" works by mapping AcDbZombieEntity to
              // AcDbProxyEntityWrapper.
              classObject = classDictionary.At( "AcDbProxyEntityWrapper" ) as RXClass;
            }
            else if( string.Compare( oType.ClassName, "AcDbExternalReference" ) == 0 )
            {
              classObject = classDictionary.At( "AcDbBlockReference" ) as RXClass;
            }
            else
            {
              classObject = classDictionary.At( oType.ClassName ) as RXClass;
            }
            
            // A class the runtime does not know is kept, but it and its subtypes are disabled, it is
            // flagged Changed and added without a display-name lookup.
            if( null == classObject )
            {
              oType.isEnabled = false;
              oType.state = StateIds.Changed;
              int count = oType.SubtypeList.Count;
              foreach( ObjectSubtype subType in oType.SubtypeList.GetRange( 0, count ) )
              {
                subType.isEnabled = false;
              }
              List.Add( oType );
              continue;
            }

            string newDisplayName = null;
            Entity tempEntity = null;
            // The temporary entity lets the display-name call look at a real object of this class;
            // for an external reference the block reference is turned into an xref first, so the
            // name reflects that.
            ObjectId tempObjId = QuickPropertyUtil.CreateEntity( classObject, db, ref tempEntity );
            if( string.Compare( oType.ClassName, "AcDbExternalReference" ) == 0 )
            {
              ObjectPropertyManagerPropertyUtility.SetBlkRefToXref( tempObjId );
            }

            newDisplayName = QuickPropertyUtil.GetDisplayName( classObject, tempObjId, tempEntity );

            // An empty display name leaves the type out of the collection entirely.
            if( !string.IsNullOrEmpty( newDisplayName ) )
            {
              // The entry is fetched again by class name, so the first parsed type with that name
              // receives the updates and is the one added.
              ObjectType newObjectType = objectTypes.FindWithName( oType.ClassName );
              if( null != newObjectType )
              {
                newObjectType.DisplayName = newDisplayName;
                StringCollection subTypNames = new StringCollection();
                StringCollection subTypGuids = new StringCollection();
                // Names and GUIDs are read in step, and the loop stops at the end of the shorter
                // list; each GUID is matched against the type's existing subtypes.
                if( ObjectPropertyManagerProperties.GetSubtypes( classObject, subTypGuids, subTypNames ) )
                {
                  StringEnumerator stName = subTypNames.GetEnumerator();
                  StringEnumerator stGuid = subTypGuids.GetEnumerator();

                  while( stName.MoveNext() && stGuid.MoveNext() )
                  {
                    string subtypeName = stName.Current;
                    string subtypeGuid = stGuid.Current;

                    bool bSubtypeMatch = false;
                    ObjectSubtype system_SubtypeObject = null;
                    // check first to see whether the subtype class from CUI passed in exists in the ObjectTypeCollectionTree.
                    foreach( ObjectSubtype subType in newObjectType.SubtypeList )
                    {
                      if( subType.GUID.CompareTo( subtypeGuid ) == 0 )
                      {
                        bSubtypeMatch = true;
                        subType.DisplayName = subtypeName;
                        system_SubtypeObject = subType;
                        break;
                      }
                    }
                    // A matched subtype is moved to the end of its list, so matched subtypes end
                    // up in system order after any unmatched ones; e.g. with [A, B, C] and system
                    // GUIDs for C then A, the list becomes [B, C, A].
                    if( bSubtypeMatch )
                    {
                      // remove subtype first and append it, the list will contain only the subtypes
                      // that exist.
                      newObjectType.SubtypeList.Remove( system_SubtypeObject );
                      newObjectType.SubtypeList.Add( system_SubtypeObject );
                      // The subtype is re-parented to the type found by name, which may not be the
                      // one being iterated.
                      system_SubtypeObject.ParentObjectType = newObjectType;
                    }
                  }
                }
                List.Add( newObjectType );
              }
            }
          }
        }
      }
      catch( EvnoTec.ZaldeLix.Runtime.Exception )
      {
        // do nothing here
      }
      finally
      {
        db?.Dispose();
      }
    }
  }
}
