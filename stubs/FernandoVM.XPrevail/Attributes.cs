// Stand-in for the prevalence library FernandoVM.XPrevail, written from the program's calls alone:
// the attributes and interfaces by which the program's classes take part in prevalence.
using System;

namespace FernandoVM.XPrevail
{
  /// <summary>Names a prevalent system in the journal and the snapshot.</summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class PrevalentSystemClassIDAttribute : Attribute
  {
    public readonly string ClassID;

    public PrevalentSystemClassIDAttribute(string ClassID)
    {
      this.ClassID = ClassID;
    }
  }

  /// <summary>Names a business object class on a path of the journal.</summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class BusinessObjectClassIDAttribute : Attribute
  {
    public readonly string ClassID;

    public BusinessObjectClassIDAttribute(string ClassID)
    {
      this.ClassID = ClassID;
    }
  }

  /// <summary>A call through a proxy to this method is written to the journal.</summary>
  [AttributeUsage(AttributeTargets.Method)]
  public class OperationAttribute : Attribute
  {
  }

  /// <summary>The business object this method returns is handed out behind a proxy.</summary>
  [AttributeUsage(AttributeTargets.Method)]
  public class BusinessObjectExportAttribute : Attribute
  {
  }

  /// <summary>Proxies given to this method are replaced by the objects its target keeps.</summary>
  [AttributeUsage(AttributeTargets.Method)]
  public class RealBusinessObjectRecoveryAttribute : Attribute
  {
  }

  public interface IObjectID
  {
    string ObjectID();
  }

  public interface IBusinessObjectFromID
  {
    object BusinessObjectFromID(string BOClassID, string ObjectID);
  }

  public interface IXPrevail
  {
  }
}
