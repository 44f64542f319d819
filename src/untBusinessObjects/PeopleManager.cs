using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FernandoVM.XPrevail;

namespace untBusinessObjects
{
  /// <summary>
  /// Prevalent system that keeps every TPeople; people are resolved by ID for the persistence
  /// layer.
  /// </summary>
  [PrevalentSystemClassID("{3F2B8C61-5D4E-4A7B-9E1C-6A0D2F8B7C94}")]
  [Serializable()]
  public class PeopleManager : System.MarshalByRefObject, IBusinessObjectFromID
  {
    private ArrayList FPeoples;

    /// <summary>
    /// Resolves a person from its class ID and object ID. The GUID must equal the
    /// BusinessObjectClassID on TPeople. Returns null when no person has that ID; any other class
    /// ID throws.
    /// </summary>
    protected object BusinessObjectFromID(string BOClassID, string ObjectID)
    {
      object result = null;
      if (string.CompareOrdinal(BOClassID, "{0E83832D-793D-4C8C-969D-9758E8BBD42F}") == 0)
      {
        for (int i = 0; i <= FPeoples.Count - 1; i++)
        {
          if ((FPeoples[i] as IObjectID).ObjectID().Equals(ObjectID))
          {
            result = FPeoples[i];
            break;
          }
        }
      }
      else
      {
        throw new System.Exception(string.Format("Tipo não mantido por essa classe - BOClassID:{0},ObjectID{1}.", BOClassID, ObjectID));
      }
      return result;
    }

    object IBusinessObjectFromID.BusinessObjectFromID(string BOClassID, string ObjectID)
    {
      return BusinessObjectFromID(BOClassID, ObjectID);
    }

    /// <summary>
    /// Index must be in 0..PeopleCount-1, otherwise ArrayList throws.
    /// </summary>
    [IndexerName("Peoples")]
    [Browsable(false)]
    public TPeople this[int Index]
    {
      [BusinessObjectExport()]
      get { return (TPeople)FPeoples[Index]; }
    }

    [Browsable(false)]
    public int PeopleCount
    {
      get { return FPeoples.Count; }
    }

    /// <summary>
    /// A copy of the list, so callers cannot change the system without an operation.
    /// </summary>
    public ArrayList GetAllPeoples()
    {
      return new ArrayList(FPeoples);
    }

    /// <summary>
    /// Marked as an operation so the persistence layer can record it; the ID is supplied by the
    /// caller and is not checked for duplicates.
    /// </summary>
    [BusinessObjectExport()]
    [Operation()]
    public TPeople AddPeople(string aID, string aName, TPeopleSex aSex, string aEMail, DateTime aBirthDate)
    {
      TPeople newPeople = new TPeople(aID, aName, aSex, aEMail, aBirthDate);
      FPeoples.Add(newPeople);
      return newPeople;
    }

    [RealBusinessObjectRecovery()]
    [Operation()]
    public void RemovePeople(TPeople People)
    {
      // Removes by reference equality; no effect if the person is not in the list.
      FPeoples.Remove(People);
    }

    public PeopleManager()
    {
      FPeoples = new System.Collections.ArrayList(50);
    }
  }
}
