/*
 * Holds the custom labels of one axis and ties each label's axis value to that owner axis before
 * storing it. The Fill methods pass only the labels the axis reports as compatible into its grid
 * and text data. UpdateMaps picks the qualitative or date-time map from the axis scale type and
 * adds the visible labels' values to it; any other scale type leaves both maps untouched.
 */
namespace DevExpress.XtraCharts {
	using System;
	using System.ComponentModel.Design.Serialization;

	[DesignerSerializer("DevExpress.XtraCharts.Design.ChartCollectionSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public sealed class CustomAxisLabelCollection : ChartElementNamedCollection {
		protected override string NamePrefix { get { return "Label"; } }

		[System.ComponentModel.Description("Provides indexed access to individual items in the collection.")]
		public CustomAxisLabel this[int index] { get { return (CustomAxisLabel)List[index]; } }

		internal Axis Owner { get { return (Axis)base.Owner; } }

		internal CustomAxisLabelCollection(Axis axis) : base(axis) { }

		public int Add(CustomAxisLabel label) {
			// The axis value is refreshed against the owner before the label joins the list, so a
			// stored label always matches its axis.
			label.UpdateAxisValue(Owner);
			return base.Add(label);
		}
		public void AddRange(CustomAxisLabel[] coll) {
			// Every label in the array is updated first, and only then is the whole array handed
			// to the base range add.
			foreach(CustomAxisLabel label in coll) label.UpdateAxisValue(Owner);
			base.AddRange(coll);
		}
		public void Remove(CustomAxisLabel label) {
			base.Remove(label);
		}
		public bool Contains(CustomAxisLabel label) {
			return base.Contains(label);
		}
		public CustomAxisLabel GetAxisLabelByName(string name) {
			return (CustomAxisLabel)GetElementByName(name);
		}

		internal void FillAxisGridData(Native.AxisGridData axisGridData) {
			foreach(CustomAxisLabel label in this)
				if(Owner.IsCompatibleWith(label)) label.FillAxisGridData(axisGridData);
		}
		internal void FillAxisTextData(Native.AxisTextData axisTextData) {
			foreach(CustomAxisLabel label in this)
				if(Owner.IsCompatibleWith(label)) label.FillAxisTextData(axisTextData);
		}
		internal void UpdateAxisValues() {
			foreach(CustomAxisLabel label in this) label.UpdateAxisValue(Owner);
		}
		internal void UpdateMaps() {
			// A collection without an owner axis has no maps to fill, so it returns early.
			if(Owner == null) return;
			if(Owner.ScaleType == ScaleType.Qualitative)
				UpdateQualitativeMap();
			else if(Owner.ScaleType == ScaleType.DateTime)
				UpdateDateTimeMap();
		}
		void UpdateQualitativeMap() {
			// Values enter the qualitative map as strings, and labels whose value is null are
			// skipped.
			foreach(CustomAxisLabel label in this)
				if(label.Visible && label.AxisValue != null) Owner.QuMap.AddTail(label.AxisValue.ToString());
		}
		void UpdateDateTimeMap() {
			// The value is unboxed as a DateTime, so only visible labels that the axis reports as
			// compatible reach the cast.
			foreach(CustomAxisLabel label in this)
				if(label.Visible && Owner.IsCompatibleWith(label)) Owner.DtMap.Update((DateTime)label.AxisValue);
		}
	}
}
