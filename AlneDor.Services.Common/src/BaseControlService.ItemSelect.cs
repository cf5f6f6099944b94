using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.Services.Common
{
    public partial class BaseControlService
    {
        /// <summary>
        /// 按ID取项目：编码、名称、规格、厂家与单位，及药品信息里的库存价格与上下限
        /// </summary>
        public List<uspBsItemSelectQry> GetUspBsItemSelect(int itemid)
        {
            return (from item in DataRepository.GetQueryable<BsItem>()
                    join manu in DataRepository.GetQueryable<BsManufacturer>() on item.ManuId equals manu.ID into manus
                    from manu in manus.DefaultIfEmpty()
                    join unit in DataRepository.GetQueryable<BsUnit>() on item.UnitDiagId equals unit.ID into units
                    from unit in units.DefaultIfEmpty()
                    join drug in DataRepository.GetQueryable<BsItemDrug>() on item.ID equals drug.ItemId into drugs
                    from drug in drugs.DefaultIfEmpty()
                    where item.ID == itemid
                    select new uspBsItemSelectQry
                    {
                        ID = item.ID,
                        Code = item.Code,
                        Name = item.Name,
                        Spec = item.Spec,
                        GroupMainId = item.GroupMainId,
                        ManuId = item.ManuId,
                        ManufacturerName = manu.Name,
                        UnitDiagId = item.UnitDiagId,
                        UnitDiagName = unit.Name,
                        RetailPriceKc = drug.RetailPriceKc,
                        StockPriceKc = drug.StockPriceKc,
                        UperLineKc = drug.UperlineKc,
                        UnderLineKc = drug.UnderlineKc.ToString()
                    }).ToList();
        }
    }
}
