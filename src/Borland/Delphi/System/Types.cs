namespace Borland.Delphi.System {
    using global::System;

	/// <summary>
	/// The metaclass, Delphi's "class of TObject": one instance stands for one type, whose handle
	/// it keeps.
	/// </summary>
	public class TClass {
		protected RuntimeTypeHandle FInstanceTypeHandle;

		public TClass() {
		}

		public TClass(RuntimeTypeHandle ATypeHandle) {
			FInstanceTypeHandle = ATypeHandle;
		}

		public void SetInstanceType(RuntimeTypeHandle ATypeHandle) {
			FInstanceTypeHandle = ATypeHandle;
		}
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Field)]
	public class TAliasTypeAttribute : Attribute {
		public TAliasTypeAttribute(Type AAliasType) {
		}
	}

	/// <summary>
	/// Kept by Unit.FinalObject for the life of the process.
	/// </summary>
	public class TFinalObject {
	}
}
