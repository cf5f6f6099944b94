/*
 * Carries an item id with two unit ids and their names, and has no logic.
 */
namespace AlneDor.Model.Parameter
{
    public class PMSelectBsItemInfo
    {
        public int ItemId { set; get; }
        public int UnitDiagId { set; get; }
        public int UnitKc { set; get; }
        public string UnitKcName { set; get; }
        public string UnitDiagName { set; get; }
    }
}
