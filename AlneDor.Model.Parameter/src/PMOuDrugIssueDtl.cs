/*
 * Holds a recipe id, a room id and five nullable int flags for a dispensing detail query; each
 * property passes straight to its field, with no checks.
 */
using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// Dispensing to query parameters 
    /// </summary>
    [Serializable]
    public class PMOuDrugIssueDtl
    {
        public int RecipeId { set; get; }
        public int RoomId { set { _roomId = value; } get { return _roomId; } }

        public int? IsCharged { set { _ischarged = value; } get { return _ischarged; } }

        public int? IsIssued { set { _isissued = value; } get { return _isissued; } }

        public int? IsBack { set { _isback = value; } get { return _isback; } }

        public int? IsNoReject { set { _isnoreject = value; } get { return _isnoreject; } }

        public int? IsDosage { set { _IsDosage = value; } get { return _IsDosage; } }

        private int _roomId;
        private int? _ischarged = null;
        private int? _isissued = null;
        private int? _isback = null;
        private int? _IsDosage = null;
        /// <summary>
        /// IsNoReject starts at 1, while IsCharged, IsIssued, IsBack and IsDosage start null.
        /// </summary>
        private int? _isnoreject = 1;
    }
}
