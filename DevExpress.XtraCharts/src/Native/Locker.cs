/*
 * Nestable lock counter: it stays locked until each Lock is matched by an Unlock, and surplus
 * Unlocks are ignored.
 */
namespace DevExpress.XtraCharts.Native {
	public class Locker {
		int lockCount = 0;
		
		public bool IsLocked {
			get { return lockCount > 0;	}
		}
		
		public void Lock() {
			lockCount++;
		}

		public void Unlock() {
			if (IsLocked) lockCount--;
		}
	}
}
