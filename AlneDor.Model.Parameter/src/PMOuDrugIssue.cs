/*
 * Holds the filters for a dispensing query: room, hospital, a begin and end time, a room window
 * name and five nullable int flags. Each property just reads and writes its own private field,
 * with no checks.
 */
using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// Dispensing to query parameters 
    /// </summary>
    [Serializable]
    public class PMOuDrugIssue
    {
        public int RoomId { set { _roomId = value; } get { return _roomId; } }
        public int HospitalId { set { _hospitalId = value; } get { return _hospitalId; } }
        /// <summary>
        /// If never assigned, BeginTime and EndTime both hold DateTime.MinValue, because their
        /// fields have no initializer.
        /// </summary>
        public DateTime BeginTime { set { _beginTime = value; } get { return _beginTime; } }
        public DateTime EndTime { set { _endTime = value; } get { return _endTime; } }

        public int? IsCharged { set { _ischarged = value; } get { return _ischarged; } }

        public int? IsIssued { set { _isissued = value; } get { return _isissued; } }

        public int? IsBack { set { _isback = value; } get { return _isback; } }

        public int? IsNoReject { set { _isnoreject = value; } get { return _isnoreject; } }
        public int? IsDosage { set { _IsDosage = value; } get { return _IsDosage; } }
        public string RoomWindowName { set { _roomwindowname = value; } get { return _roomwindowname; } }

        private int _roomId;
        private int _hospitalId;
        private DateTime _beginTime;
        private DateTime _endTime;
        private int? _ischarged = null;
        private int? _isissued = null;
        private int? _isback = null;
        private int? _IsDosage = null;
        /// <summary>
        /// Unlike the other flags, which start null, IsNoReject starts at 1, so a new instance
        /// carries 1 unless a caller sets it, even to null.
        /// </summary>
        private int? _isnoreject = 1;
        /// <summary>
        /// RoomWindowName reads as an empty string, not null, until assigned.
        /// </summary>
        private string _roomwindowname =string.Empty;
    }
}
