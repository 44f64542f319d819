// Stand-in for the prevalence library FernandoVM.XPrevail, written from the program's calls alone.
// The engine keeps each prevalent system in memory and hands it out behind proxies; every call
// through them to an [Operation] is written to a journal in the engine's folder, and a new engine
// loads the newest snapshot there and replays the journals written since.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization.Formatters.Binary;

namespace FernandoVM.XPrevail.Engines
{
  public class ExtremePrevalenceEngine
  {
    private readonly string FFolder;
    // The live systems by their PrevalentSystemClassID; a snapshot holds this table.
    private readonly Hashtable FSystems = new Hashtable();
    private readonly BinaryFormatter FFormatter = new BinaryFormatter();
    private FileStream FJournal;
    private int FNumber;

    internal ExtremePrevalenceEngine(Type[] systemTypes, string folder)
    {
      FFolder = folder;
      Directory.CreateDirectory(folder);
      int snapshot = LastNumber("snapshot");
      Hashtable stored = new Hashtable();
      if (snapshot > 0)
        using (FileStream file = File.OpenRead(FileName(snapshot, "snapshot"))) stored = (Hashtable)FFormatter.Deserialize(file);
      foreach (Type systemType in systemTypes)
      {
        string id = SystemClassID(systemType);
        FSystems[id] = stored.Contains(id) ? stored[id] : Activator.CreateInstance(systemType);
      }
      // A snapshot and the journal begun with it share a number; later journals follow in order.
      int last = LastNumber("journal");
      for (int number = snapshot; number <= last; number++)
      {
        if (!File.Exists(FileName(number, "journal"))) continue;
        using (FileStream file = new FileStream(FileName(number, "journal"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
          while (file.Position < file.Length) Replay((JournalEntry)FFormatter.Deserialize(file));
      }
      OpenJournal(Math.Max(snapshot, last) + 1);
    }

    public object PrevalentSystems(Type systemType)
    {
      string id = SystemClassID(systemType);
      return new BusinessObjectProxy(this, systemType, FSystems[id], id, new ObjectReference[0]).GetTransparentProxy();
    }

    public void TakeSnapshot()
    {
      lock (this)
      {
        int number = FNumber + 1;
        using (FileStream file = File.Create(FileName(number, "snapshot"))) FFormatter.Serialize(file, FSystems);
        FJournal.Close();
        OpenJournal(number);
      }
    }

    internal object Execute(BusinessObjectProxy proxy, MethodBase method, object[] args)
    {
      lock (this)
      {
        object[] journaled = (object[])args.Clone();
        if (method.IsDefined(typeof(RealBusinessObjectRecoveryAttribute), false))
        {
          for (int i = 0; i < args.Length; i++)
          {
            BusinessObjectProxy argument = RemotingServices.IsTransparentProxy(args[i]) ? RemotingServices.GetRealProxy(args[i]) as BusinessObjectProxy : null;
            if (argument == null) continue;
            ObjectReference reference = argument.Path[argument.Path.Length - 1];
            journaled[i] = reference;
            args[i] = Resolve(proxy.Target, reference);
          }
        }
        object result = method.Invoke(proxy.Target, args);
        if (method.IsDefined(typeof(OperationAttribute), false))
        {
          Type[] parameterTypes = Array.ConvertAll(method.GetParameters(), parameter => parameter.ParameterType);
          FFormatter.Serialize(FJournal, new JournalEntry(proxy.SystemID, proxy.Path, method.Name, parameterTypes, journaled));
          FJournal.Flush();
        }
        if (result == null || !method.IsDefined(typeof(BusinessObjectExportAttribute), false)) return result;
        ObjectReference[] path = new ObjectReference[proxy.Path.Length + 1];
        proxy.Path.CopyTo(path, 0);
        path[proxy.Path.Length] = new ObjectReference(ObjectClassID(result.GetType()), ((IObjectID)result).ObjectID());
        return new BusinessObjectProxy(this, result.GetType(), result, proxy.SystemID, path).GetTransparentProxy();
      }
    }

    private void Replay(JournalEntry entry)
    {
      object target = FSystems[entry.SystemID];
      foreach (ObjectReference step in entry.Path) target = Resolve(target, step);
      object[] args = (object[])entry.Args.Clone();
      for (int i = 0; i < args.Length; i++)
        if (args[i] is ObjectReference) args[i] = Resolve(target, (ObjectReference)args[i]);
      target.GetType().GetMethod(entry.Method, entry.ParameterTypes).Invoke(target, args);
    }

    private static object Resolve(object owner, ObjectReference reference)
    {
      return ((IBusinessObjectFromID)owner).BusinessObjectFromID(reference.ClassID, reference.ObjectID);
    }

    private static string SystemClassID(Type type)
    {
      return ((PrevalentSystemClassIDAttribute)Attribute.GetCustomAttribute(type, typeof(PrevalentSystemClassIDAttribute))).ClassID;
    }

    private static string ObjectClassID(Type type)
    {
      return ((BusinessObjectClassIDAttribute)Attribute.GetCustomAttribute(type, typeof(BusinessObjectClassIDAttribute))).ClassID;
    }

    private void OpenJournal(int number)
    {
      FNumber = number;
      FJournal = new FileStream(FileName(number, "journal"), FileMode.Append, FileAccess.Write, FileShare.Read);
    }

    private string FileName(int number, string kind)
    {
      return Path.Combine(FFolder, number.ToString("D10") + "." + kind);
    }

    private int LastNumber(string kind)
    {
      int last = 0;
      foreach (string file in Directory.GetFiles(FFolder, "*." + kind))
        last = Math.Max(last, int.Parse(Path.GetFileNameWithoutExtension(file)));
      return last;
    }
  }

  /// <summary>One business object below its owner: its BusinessObjectClassID and ObjectID.</summary>
  [Serializable]
  internal class ObjectReference
  {
    public readonly string ClassID;
    public readonly string ObjectID;

    public ObjectReference(string ClassID, string ObjectID)
    {
      this.ClassID = ClassID;
      this.ObjectID = ObjectID;
    }
  }

  /// <summary>One operation: the system, the path down to its target, the method and its arguments.</summary>
  [Serializable]
  internal class JournalEntry
  {
    public readonly string SystemID;
    public readonly ObjectReference[] Path;
    public readonly string Method;
    public readonly Type[] ParameterTypes;
    public readonly object[] Args;

    public JournalEntry(string SystemID, ObjectReference[] Path, string Method, Type[] ParameterTypes, object[] Args)
    {
      this.SystemID = SystemID;
      this.Path = Path;
      this.Method = Method;
      this.ParameterTypes = ParameterTypes;
      this.Args = Args;
    }
  }

  /// <summary>
  /// Hands the calls made on a business object to the engine that keeps it. Under Mono, "is" and
  /// "as" on a proxy of a class ask IRemotingTypeInfo.
  /// </summary>
  internal class BusinessObjectProxy : RealProxy, IRemotingTypeInfo
  {
    internal readonly ExtremePrevalenceEngine Engine;
    internal readonly object Target;
    internal readonly string SystemID;
    internal readonly ObjectReference[] Path;

    internal BusinessObjectProxy(ExtremePrevalenceEngine Engine, Type type, object Target, string SystemID, ObjectReference[] Path) : base(type)
    {
      this.Engine = Engine;
      this.Target = Target;
      this.SystemID = SystemID;
      this.Path = Path;
    }

    public override IMessage Invoke(IMessage msg)
    {
      IMethodCallMessage call = (IMethodCallMessage)msg;
      try
      {
        return new ReturnMessage(Engine.Execute(this, call.MethodBase, call.Args), null, 0, call.LogicalCallContext, call);
      }
      catch (TargetInvocationException e)
      {
        return new ReturnMessage(e.InnerException, call);
      }
    }

    public string TypeName
    {
      get { return Target.GetType().FullName; }
      set { throw new NotSupportedException(); }
    }

    public bool CanCastTo(Type fromType, object o)
    {
      return fromType.IsInstanceOfType(Target);
    }
  }
}
