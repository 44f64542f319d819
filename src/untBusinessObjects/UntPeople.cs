/*
 * Models a person with a list of phones, plus the phone type itself; both are serializable and
 * each is addressed by a string ID. TPeople owns its TPhone list. AddPhone creates a phone under
 * an ID the caller supplies and appends it, RemovePhone drops one, and the indexer and PhoneCount
 * read the list. BusinessObjectFromID lets the XPrevail engine turn a class ID and an object ID
 * back into the live TPhone held in that list. Both classes answer their ID through an explicit
 * IObjectID method that forwards to a protected one.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FernandoVM.XPrevail;
using FernandoVM.XPrevail.Engines;

namespace untBusinessObjects
{
  [BusinessObjectClassID("{0E83832D-793D-4C8C-969D-9758E8BBD42F}")]
  [Serializable()]
  public class TPeople : System.MarshalByRefObject, IObjectID, IBusinessObjectFromID, IXPrevail
  {
    /// <summary>
    /// Holds only TPhone objects, added through AddPhone; the indexer casts each element back to
    /// TPhone.
    /// </summary>
    private ArrayList FPhones;
    private string FName;
    private DateTime FBirthDate;
    private string FEMail;
    private TPeopleSex FSex;
    private string FObjID;

    string IObjectID.ObjectID()
    {
      return ObjectID();
    }

    [Browsable(false)]
    public string ID
    {
      get { return FObjID; }
    }

    protected string ObjectID()
    {
      return FObjID;
    }

    public override string ToString()
    {
      // Example: ID "1", name "Ann" and one phone give "<1> Ann" followed by "\r\n\t<3> 55-(85)
      // 2345678"; with no phones only "<1> Ann" is returned.
      string result = "<" + FObjID + "> " + FName;
      for (int i = 0; i <= FPhones.Count - 1; i++)
      {
        result = result + "\r\n" + "\t" + FPhones[i].ToString();
      }
      return result;
    }

    protected object BusinessObjectFromID(string BOClassID, string ObjectID)
    {
      object result = null;
      // The class ID compared here is the one on TPhone's BusinessObjectClassID attribute, so only
      // phone lookups are served; any other class ID throws an exception whose message includes
      // both IDs.
      if (string.CompareOrdinal(BOClassID, "{748623A0-7B6E-419A-A5F2-C4A3B93F0B86}") == 0)
      {
        // A linear scan returns the first phone whose ID matches exactly. With duplicate IDs the
        // later phones are never found, and when nothing matches the result stays null.
        for (int i = 0; i <= FPhones.Count - 1; i++)
        {
          if ((FPhones[i] as IObjectID).ObjectID().Equals(ObjectID))
          {
            result = FPhones[i];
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

    [IndexerName("Phones")]
    [Browsable(false)]
    public TPhone this[int Index]
    {
      // Indexes run from 0 to PhoneCount - 1; any other index makes the ArrayList throw
      // ArgumentOutOfRangeException.
      [BusinessObjectExport()]
      get { return (TPhone)FPhones[Index]; }
    }

    [Browsable(false)]
    public int PhoneCount
    {
      get { return FPhones.Count; }
    }

    [Browsable(false)]
    public int Age
    {
      get
      {
        System.TimeSpan span = System.DateTime.Now.Subtract(FBirthDate);
        // Counts whole 365-day periods, not calendar years; e.g. 7300 days gives 20, and 7482
        // days (20.5) gives 20 too.
        double years = span.TotalDays / 365.0;
        if (double.IsNaN(years) || double.IsInfinity(years))
        {
          throw new System.OverflowException();
        }

        // A future birth date gives a negative span, and truncation goes toward zero: -200 days
        // (-0.55) yields 0, and -400 days yields -1.
        return System.Convert.ToInt32(System.Math.Truncate(years));
      }
    }

    [Browsable(false)]
    public TPeopleSex Sex
    {
      get { return FSex; }
      set { FSex = value; }
    }

    [Browsable(false)]
    public string EMail
    {
      get { return FEMail; }
      set { FEMail = value; }
    }

    [Browsable(false)]
    public string Name
    {
      get { return FName; }
      set { FName = value; }
    }

    [Browsable(false)]
    public DateTime NiverDate
    {
      get { return FBirthDate; }
      set { FBirthDate = value; }
    }

    [BusinessObjectExport()]
    [Operation()]
    public TPhone AddPhone(string aID, int aDDI, int aDDD, int aPhone, TPhoneType aPhoneType)
    {
      TPhone newPhone = new TPhone(aID, aDDI, aDDD, aPhone, aPhoneType);
      FPhones.Add(newPhone);
      return newPhone;
    }

    [RealBusinessObjectRecovery()]
    [Operation()]
    public void RemovePhone(TPhone Phone)
    {
      // ArrayList.Remove removes the first element equal to Phone. TPhone does not override
      // Equals, so the match is by reference, and a phone that is not in the list leaves the list
      // unchanged.
      FPhones.Remove(Phone);
    }

    public TPeople(string aID, string aName, TPeopleSex aSex, string aEMail, DateTime aBirthDate)
    {
      // A capacity of 5 is only the starting size; the list grows as more phones are added.
      FPhones = new System.Collections.ArrayList(5);
      FObjID = aID;
      FName = aName;
      FSex = aSex;
      FEMail = aEMail;
      FBirthDate = aBirthDate;
    }
  }

  [BusinessObjectClassID("{748623A0-7B6E-419A-A5F2-C4A3B93F0B86}")]
  [Serializable()]
  public class TPhone : System.MarshalByRefObject, IObjectID
  {
    private int FDDI;
    private int FDDD;
    private int FPhone;
    private TPhoneType FPhoneType;
    private string FObjID;

    string IObjectID.ObjectID()
    {
      return ObjectID();
    }

    [Browsable(false)]
    public string ID
    {
      get { return FObjID; }
    }

    protected string ObjectID()
    {
      return FObjID;
    }

    public override string ToString()
    {
      // Example: ID "3", DDI 55, DDD 85 and number 2345678 give "<3> 55-(85) 2345678". PhoneType
      // is not included, and because the number is an int, leading zeros are not kept.
      return "<" + FObjID + "> " + string.Format("{0}-({1}) {2}", System.Convert.ToString(FDDI), System.Convert.ToString(FDDD), System.Convert.ToString(FPhone));
    }

    [Browsable(false)]
    public int DDI
    {
      get { return FDDI; }
      set { FDDI = value; }
    }

    [Browsable(false)]
    public int DDD
    {
      get { return FDDD; }
      set { FDDD = value; }
    }

    [Browsable(false)]
    public int Phone
    {
      get { return FPhone; }
      set { FPhone = value; }
    }

    [Browsable(false)]
    public TPhoneType PhoneType
    {
      get { return FPhoneType; }
      set { FPhoneType = value; }
    }

    public TPhone(string aID, int aDDI, int aDDD, int aPhone, TPhoneType aPhoneType)
    {
      FDDI = aDDI;
      FDDD = aDDD;
      FPhone = aPhone;
      FPhoneType = aPhoneType;
      FObjID = aID;
    }
  }
}
