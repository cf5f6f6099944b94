/*
 * Holds one wide, flat record of string, int and double values. Each value is kept in its own
 * private field and exposed through a matching get/set property, with no validation, conversion or
 * cross-field logic. Several code fields have a companion field with a _name suffix, such as
 * Aka101 with Aka101_name and Aac004 with Aac004_name, and the two halves of each pair are stored
 * independently. The class derives from BaseModel, but its ID override always returns 0 and
 * discards assignments, and its Fill override reads nothing from the IDataReader it is given. An
 * instance therefore gets data only through property setters, and any field never set keeps its
 * type default.
 */
using System.Data;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// Every property is a simple wrapper: the getter returns its field and the setter stores the
    /// value unchanged. Null, empty or out-of-range input is kept as given, and no property depends
    /// on another.
    /// </summary>
    public class YbbaYD : BaseModel
    {        
        #region Model
		/// <summary>
		/// Each private field is read and written only by the property of the same name with a
		/// capitalized first letter. Renaming a field therefore means updating that one property.
		/// </summary>
		private string akb026;
		private string akb021;
		private string aka101;
        /// <summary>
        /// aka101_name sits beside aka101, but nothing copies one into the other or derives one
        /// from the other. A caller that updates Aka101 must also update Aka101_name if the two are
        /// expected to agree.
        /// </summary>
        private string aka101_name;
		private string aaz217;
		private string aac003;
		private string aac004;
        private string aac004_name;
		private string aac006;
		private string ykc700;
		private string aac044;
		private string aac002;
		private string aab301;
        private string aab301_name;
		private string aab299;
        private string aab299_name;
		private string aae140;
        private string aae140_name;
		/// <summary>
		/// ykc021_name is declared before ykc021, the reverse of the order used for the other
		/// code/name pairs. Nothing in this class depends on declaration order, so this has no
		/// effect on behaviour.
		/// </summary>
		private string ykc021_name;
		private string ykc021;
		private string aab004;
		private string akc190;
		private string aae030;
		private string aae031;
		private string akc193;
        private string akc193_name;
		private string akc196;
        private string akc196_name;
		private string akf001;
		private string aka130;
        private string aka130_name;
		private string akc194;
		/// <summary>
		/// akb063 is an int, so it defaults to 0 when never assigned, and a stored 0 cannot be told
		/// apart from an unset value. The same holds for every other int field below.
		/// </summary>
		private int akb063;
		/// <summary>
		/// akc264 is a double and defaults to 0.0. Doubles hold binary fractions, so 0.1 + 0.2
		/// becomes 0.30000000000000004, which matters if amounts read from these fields are
		/// compared for exact equality.
		/// </summary>
		private double akc264;
		private string akc253;
		private string akc254;
		private string ykc631;
		private string yka319;
		private string aka151;
		private string ake039;
		private string ykc630;
		private string ykc637;
		private string ake038;
		private string akb068;
		private string ake040;
		private string akc200;
		private string yka430;
		private string yka433;
		private string yka431;
		private string yka432;
		private string ykc639;
		private string yka434;
		private string yab060;
		private string aac043;
		/// <summary>
		/// The yzy-prefixed fields mix types. Most are strings, but yzy002, yzy003, yzy047, yzy048
		/// and yzy112 through yzy119 are int, and yzy072, yzy093, yzy094 and yzy122 through yzy160
		/// are double, so those properties cannot hold null.
		/// </summary>
		private string yzy001;
		private int yzy002;
		private int yzy003;
		private string yzy004;
		/// <summary>
		/// akc023 is an int among string neighbours. Assigning it needs a numeric value, so a
		/// caller holding text must parse it first and handle a failed parse itself.
		/// </summary>
		private int akc023;
		private string yzy008;
		private string yzy010;
		private string yzy011;
		private string aac161;
		private string yzy013;
		private string aac005;
		private string yzy015;
		private string yzy016;
		private string aac017;
		private string yzy018;
		private string yzy020;
		private string yzy021;
		private string yzy022;
		private string aac010;
		private string yzy024;
		private string aae004;
		private string yzy026;
		private string yzy027;
		private string yzy028;
		private string yzy029;
		/// <summary>
		/// ykc701 and ykc702 sit among the yzy fields but keep their own prefix. Like most of their
		/// neighbours, they are strings that default to null.
		/// </summary>
		private string ykc701;
		private string yzy032;
		private string yzy033;
		private string yzy034;
		private string ykc702;
		private string yzy037;
		private string yzy038;
		private string yzy039;
		/// <summary>
		/// akc050, ake022 and aca111 likewise break the yzy sequence. A field's position in the
		/// list carries no meaning for this class.
		/// </summary>
		private string akc050;
		private string yzy043;
		private string ake022;
		private string yzy045;
		private string yzy046;
		private int yzy047;
		private int yzy048;
		private string yzy049;
		private string yzy050;
		private string yzy051;
		private string yzy052;
		private string yzy053;
		private string yzy054;
		private string yzy055;
		private string yzy056;
		private string yzy057;
		private string yzy058;
		private string yzy059;
		private string yzy060;
		private string yzy061;
		private string yzy062;
		private string yzy063;
		private string yzy064;
		private string yzy065;
		private string yzy066;
		private string yzy067;
		private string yzy068;
		private string yzy069;
		/// <summary>
		/// ake047, ake050, ake044 and ake049 are doubles, while most other ak-prefixed fields are
		/// strings. They start at 0.0 and accept any double, including negative values, NaN and
		/// infinity, because the setters check nothing.
		/// </summary>
		private double ake047;
		private double yzy072;
		private double ake050;
		private double ake044;
		private double ake049;
		private string yzy076;
		private string yzy077;
		private string yzy078;
		private string yzy079;
		private string yzy080;
		private string yzy081;
		private string yzy082;
		private string yzy083;
		private string yzy084;
		private string yzy085;
		private string yzy086;
		private string yzy087;
		private string yzy088;
		private string yzy089;
		private string yzy090;
		private string yzy091;
		/// <summary>
		/// aca111 is a string placed between double fields. It defaults to null, unlike its
		/// neighbours yzy093 and yzy094, which default to 0.0.
		/// </summary>
		private string aca111;
		private double yzy093;
		private double yzy094;
		private string yzy095;
		private string yzy096;
		private string yzy097;
		private string yzy098;
		private string yzy099;
		private string yzy100;
		private string yzy101;
		private string yzy102;
		private string yzy103;
		private string yzy104;
		private string yzy105;
		private string yzy106;
		private string yzy107;
		private string yzy108;
		private string yzy109;
		private string yzy110;
		private string yzy111;
		/// <summary>
		/// yzy112 through yzy119 form a run of eight int fields. Each defaults to 0 and stores any
		/// int, including negative numbers, without range checks.
		/// </summary>
		private int yzy112;
		private int yzy113;
		private int yzy114;
		private int yzy115;
		private int yzy116;
		private int yzy117;
		private int yzy118;
		private int yzy119;
		private string yzy120;
		private string yzy121;
		/// <summary>
		/// yzy122 through yzy160 are 39 consecutive double fields, and no relation among them is
		/// enforced. Any sum or total over them has to be computed by the caller, because no
		/// property here derives one value from others.
		/// </summary>
		private double yzy122;
		private double yzy123;
		private double yzy124;
		private double yzy125;
		private double yzy126;
		private double yzy127;
		private double yzy128;
		private double yzy129;
		private double yzy130;
		private double yzy131;
		private double yzy132;
		private double yzy133;
		private double yzy134;
		private double yzy135;
		private double yzy136;
		private double yzy137;
		private double yzy138;
		private double yzy139;
		private double yzy140;
		private double yzy141;
		private double yzy142;
		private double yzy143;
		private double yzy144;
		private double yzy145;
		private double yzy146;
		private double yzy147;
		private double yzy148;
		private double yzy149;
		private double yzy150;
		private double yzy151;
		private double yzy152;
		private double yzy153;
		private double yzy154;
		private double yzy155;
		private double yzy156;
		private double yzy157;
		private double yzy158;
		private double yzy159;
		private double yzy160;
		/// <summary>
		/// From yzy161 to yzy174 the fields return to string type and default to null.
		/// </summary>
		private string yzy161;
		private string yzy162;
		private string yzy163;
		private string yzy164;
		private string yzy165;
		private string yzy166;
		private string yzy167;
		private string yzy168;
		private string yzy169;
		private string yzy170;
		private string yzy171;
		private string yzy172;
		private string yzy173;
		private string yzy174;

		/// <summary>
		/// The properties follow the field order. Each getter returns its field as stored, and each
		/// setter overwrites it without any change notification, so assigning the same value twice
		/// is harmless and the last assignment wins.
		/// </summary>
		public string Akb026
		{
			get { return akb026; }
			set { akb026 = value; }
		}
		public string Akb021
		{
            get { return akb021; }
            set { akb021 = value; }
		}
        public string Aka101
		{
            get { return aka101; }
            set { aka101 = value; }
		}
		/// <summary>
		/// Aka101_name returns only its own field and is never looked up from Aka101, so it can be
		/// null even when Aka101 has a value.
		/// </summary>
		public string Aka101_name
		{
			get { return aka101_name; }
			set { aka101_name = value; }
		}
		public string Aaz217
		{
			get { return aaz217; }
			set { aaz217 = value; }
		}
		public string Aac003
		{
			get { return aac003; }
			set { aac003 = value; }
		}
		public string Aac004
		{
			get { return aac004; }
			set { aac004 = value; }
		}
		/// <summary>
		/// Aac004_name is independent of Aac004: setting one leaves the other untouched.
		/// </summary>
		public string Aac004_name
		{
			get { return aac004_name; }
			set { aac004_name = value; }
		}
		public string Aac006
		{
			get { return aac006; }
			set { aac006 = value; }
		}
		public string Ykc700
		{
			get { return ykc700; }
			set { ykc700 = value; }
		}
		public string Aac044
		{
			get { return aac044; }
			set { aac044 = value; }
		}
		public string Aac002
		{
			get { return aac002; }
			set { aac002 = value; }
		}
		public string Aab301
		{
			get { return aab301; }
			set { aab301 = value; }
		}
		/// <summary>
		/// Like the other _name properties, Aab301_name and Aab299_name hold free text kept apart
		/// from Aab301 and Aab299.
		/// </summary>
		public string Aab301_name
		{
			get { return aab301_name; }
			set { aab301_name = value; }
		}
		public string Aab299
		{
			get { return aab299; }
			set { aab299 = value; }
		}
		public string Aab299_name
		{
			get { return aab299_name; }
			set { aab299_name = value; }
		}
		public string Aae140
		{
			get { return aae140; }
			set { aae140 = value; }
		}
		public string Aae140_name
		{
			get { return aae140_name; }
			set { aae140_name = value; }
		}
		/// <summary>
		/// Ykc021_name is declared ahead of Ykc021. The order has no effect, because each property
		/// touches only its own field.
		/// </summary>
		public string Ykc021_name
		{
			get { return ykc021_name; }
			set { ykc021_name = value; }
		}
		public string Ykc021
		{
            get { return ykc021; }
            set { ykc021 = value; }
		}
		public string Aab004
		{
            get { return aab004; }
            set { aab004 = value; }
		}
		public string Akc190
		{
            get { return akc190; }
            set { akc190 = value; }
		}
		/// <summary>
		/// Aae030 and Aae031 are plain strings. Nothing here checks that either holds a particular
		/// format or that one relates to the other.
		/// </summary>
		public string Aae030
		{
            get { return aae030; }
            set { aae030 = value; }
		}
		public string Aae031
		{
			get { return aae031; }
			set { aae031 = value; }
		}
		public string Akc193
		{
			get { return akc193; }
			set { akc193 = value; }
		}
		public string Akc193_name
		{
			get { return akc193_name; }
			set { akc193_name = value; }
		}
		public string Akc196
		{
			get { return akc196; }
			set { akc196 = value; }
		}
		public string Akc196_name
		{
			get { return akc196_name; }
			set { akc196_name = value; }
		}
		public string Akf001
		{
			get { return akf001; }
			set { akf001 = value; }
		}
		public string Aka130
		{
			get { return aka130; }
			set { aka130 = value; }
		}
		public string Aka130_name
		{
			get { return aka130_name; }
			set { aka130_name = value; }
		}
		public string Akc194
		{
            get { return akc194; }
            set { akc194 = value; }
		}
		/// <summary>
		/// Akb063 is an int property, so reading it before any assignment returns 0, not null.
		/// </summary>
		public int Akb063
		{
            get { return akb063; }
            set { akb063 = value; }
		}
		/// <summary>
		/// Akc264 is a double property that returns 0.0 until set, and its setter stores NaN or
		/// infinity as given.
		/// </summary>
		public double Akc264
		{
            get { return akc264; }
            set { akc264 = value; }
		}
		public string Akc253
		{
            get { return akc253; }
            set { akc253 = value; }
		}
		public string Akc254
		{
            get { return akc254; }
            set { akc254 = value; }
		}
		public string Ykc631
		{
			get { return ykc631; }
			set { ykc631 = value; }
		}
		public string Yka319
		{
			get { return yka319; }
			set { yka319 = value; }
		}
		public string Aka151
		{
			get { return aka151; }
			set { aka151 = value; }
		}
		public string Ake039
		{
			get { return ake039; }
			set { ake039 = value; }
		}
		public string Ykc630
		{
			get { return ykc630; }
			set { ykc630 = value; }
		}
		/// <summary>
		/// Ykc630, Ykc637 and Ykc639 are separate strings. No setter trims, changes case or
		/// otherwise normalizes text, so " A1" and "A1" are stored as different values.
		/// </summary>
		public string Ykc637
		{
			get { return ykc637; }
			set { ykc637 = value; }
		}
		public string Ake038
		{
			get { return ake038; }
			set { ake038 = value; }
		}
		public string Akb068
		{
			get { return akb068; }
			set { akb068 = value; }
		}
		public string Ake040
		{
			get { return ake040; }
			set { ake040 = value; }
		}
		public string Akc200
		{
			get { return akc200; }
			set { akc200 = value; }
		}
		/// <summary>
		/// Yka430 through Yka434 appear out of numeric order (430, 433, 431, 432, then 434 after
		/// Ykc639). Nothing in this class relies on that order.
		/// </summary>
		public string Yka430
		{
			get { return yka430; }
			set { yka430 = value; }
		}
		public string Yka433
		{
			get { return yka433; }
			set { yka433 = value; }
		}
		public string Yka431
		{
			get { return yka431; }
			set { yka431 = value; }
		}
		public string Yka432
		{
			get { return yka432; }
			set { yka432 = value; }
		}
		public string Ykc639
		{
			get { return ykc639; }
			set { ykc639 = value; }
		}
		public string Yka434
		{
			get { return yka434; }
			set { yka434 = value; }
		}
		public string Yab060
		{
            get { return yab060; }
            set { yab060 = value; }
		}
		public string Aac043
		{
            get { return aac043; }
            set { aac043 = value; }
		}
		public string Yzy001
		{
            get { return yzy001; }
            set { yzy001 = value; }
		}
		/// <summary>
		/// Yzy002 and Yzy003 are int properties among strings, so code that copies this record
		/// field by field must convert text to int for these two.
		/// </summary>
		public int Yzy002
		{
            get { return yzy002; }
            set { yzy002 = value; }
		}
		public int Yzy003
		{
            get { return yzy003; }
            set { yzy003 = value; }
		}
		public string Yzy004
		{
            get { return yzy004; }
            set { yzy004 = value; }
		}
		/// <summary>
		/// Akc023 takes and returns an int, so a caller cannot store a blank or missing value here:
		/// it reads as 0.
		/// </summary>
		public int Akc023
		{
            get { return akc023; }
            set { akc023 = value; }
		}
		public string Yzy008
		{
            get { return yzy008; }
            set { yzy008 = value; }
		}
		public string Yzy010
		{
            get { return yzy010; }
            set { yzy010 = value; }
		}
		public string Yzy011
		{
            get { return yzy011; }
            set { yzy011 = value; }
		}
		public string Aac161
		{
            get { return aac161; }
            set { aac161 = value; }
		}
		public string Yzy013
		{
            get { return yzy013; }
            set { yzy013 = value; }
		}
		public string Aac005
		{
            get { return aac005; }
            set { aac005 = value; }
		}
		public string Yzy015
		{
            get { return yzy015; }
            set { yzy015 = value; }
		}
		public string Yzy016
		{
            get { return yzy016; }
            set { yzy016 = value; }
		}
		public string Aac017
		{
            get { return aac017; }
            set { aac017 = value; }
		}
		public string Yzy018
		{
            get { return yzy018; }
            set { yzy018 = value; }
		}
		public string Yzy020
		{
            get { return yzy020; }
            set { yzy020 = value; }
		}
		public string Yzy021
		{
            get { return yzy021; }
            set { yzy021 = value; }
		}
		public string Yzy022
		{
            get { return yzy022; }
            set { yzy022 = value; }
		}
		public string Aac010
		{
            get { return aac010; }
            set { aac010 = value; }
		}
		public string Yzy024
		{
            get { return yzy024; }
            set { yzy024 = value; }
		}
		public string Aae004
		{
            get { return aae004; }
            set { aae004 = value; }
		}
		public string Yzy026
		{
            get { return yzy026; }
            set { yzy026 = value; }
		}
		public string Yzy027
		{
            get { return yzy027; }
            set { yzy027 = value; }
		}
		public string Yzy028
		{
            get { return yzy028; }
            set { yzy028 = value; }
		}
		public string Yzy029
		{
            get { return yzy029; }
            set { yzy029 = value; }
		}
		public string Ykc701
		{
			get { return ykc701; }
			set { ykc701 = value; }
		}
		public string Yzy032
		{
            get { return yzy032; }
            set { yzy032 = value; }
		}
		public string Yzy033
		{
            get { return yzy033; }
            set { yzy033 = value; }
		}
		public string Yzy034
		{
            get { return yzy034; }
            set { yzy034 = value; }
		}
		public string Ykc702
		{
			get { return ykc702; }
			set { ykc702 = value; }
		}
		public string Yzy037
		{
            get { return yzy037; }
            set { yzy037 = value; }
		}
		public string Yzy038
		{
            get { return yzy038; }
            set { yzy038 = value; }
		}
		public string Yzy039
		{
            get { return yzy039; }
            set { yzy039 = value; }
		}
		public string Akc050
		{
            get { return akc050; }
            set { akc050 = value; }
		}
		public string Yzy043
		{
            get { return yzy043; }
            set { yzy043 = value; }
		}
		public string Ake022
		{
            get { return ake022; }
            set { ake022 = value; }
		}
		public string Yzy045
		{
            get { return yzy045; }
            set { yzy045 = value; }
		}
		public string Yzy046
		{
            get { return yzy046; }
            set { yzy046 = value; }
		}
		/// <summary>
		/// Yzy047 and Yzy048 return int, and an unset value reads as 0.
		/// </summary>
		public int Yzy047
		{
			get { return yzy047; }
			set { yzy047 = value; }
		}
		public int Yzy048
		{
			get { return yzy048; }
			set { yzy048 = value; }
		}
		public string Yzy049
		{
			get { return yzy049; }
			set { yzy049 = value; }
		}
		public string Yzy050
		{
			get { return yzy050; }
			set { yzy050 = value; }
		}
		public string Yzy051
		{
			get { return yzy051; }
			set { yzy051 = value; }
		}
		public string Yzy052
		{
			get { return yzy052; }
			set { yzy052 = value; }
		}
		public string Yzy053
		{
			get { return yzy053; }
			set { yzy053 = value; }
		}
		public string Yzy054
		{
			get { return yzy054; }
			set { yzy054 = value; }
		}
		public string Yzy055
		{
			get { return yzy055; }
			set { yzy055 = value; }
		}
		public string Yzy056
		{
			get { return yzy056; }
			set { yzy056 = value; }
		}
		public string Yzy057
		{
			get { return yzy057; }
			set { yzy057 = value; }
		}
		public string Yzy058
		{
			get { return yzy058; }
			set { yzy058 = value; }
		}
		public string Yzy059
		{
			get { return yzy059; }
			set { yzy059 = value; }
		}
		public string Yzy060
		{
			get { return yzy060; }
			set { yzy060 = value; }
		}
		public string Yzy061
		{
			get { return yzy061; }
			set { yzy061 = value; }
		}
		public string Yzy062
		{
			get { return yzy062; }
			set { yzy062 = value; }
		}
		public string Yzy063
		{
			get { return yzy063; }
			set { yzy063 = value; }
		}
		public string Yzy064
		{
			get { return yzy064; }
			set { yzy064 = value; }
		}
		public string Yzy065
		{
			get { return yzy065; }
			set { yzy065 = value; }
		}
		public string Yzy066
		{
			get { return yzy066; }
			set { yzy066 = value; }
		}
		public string Yzy067
		{
			get { return yzy067; }
			set { yzy067 = value; }
		}
		public string Yzy068
		{
			get { return yzy068; }
			set { yzy068 = value; }
		}
		public string Yzy069
		{
            get { return yzy069; }
            set { yzy069 = value; }
		}
		/// <summary>
		/// Ake047, Yzy072, Ake050, Ake044 and Ake049 are double properties, and none is computed
		/// from the others. Keeping any arithmetic relation among them is up to the caller.
		/// </summary>
		public double Ake047
		{
            get { return ake047; }
            set { ake047 = value; }
		}
		public double Yzy072
		{
            get { return yzy072; }
            set { yzy072 = value; }
		}
		public double Ake050
		{
            get { return ake050; }
            set { ake050 = value; }
		}
		public double Ake044
		{
            get { return ake044; }
            set { ake044 = value; }
		}
		public double Ake049
		{
            get { return ake049; }
            set { ake049 = value; }
		}
		public string Yzy076
		{
            get { return yzy076; }
            set { yzy076 = value; }
		}
		public string Yzy077
		{
            get { return yzy077; }
            set { yzy077 = value; }
		}
		public string Yzy078
		{
            get { return yzy078; }
            set { yzy078 = value; }
		}
		public string Yzy079
		{
            get { return yzy079; }
            set { yzy079 = value; }
		}
		public string Yzy080
		{
            get { return yzy080; }
            set { yzy080 = value; }
		}
		public string Yzy081
		{
            get { return yzy081; }
            set { yzy081 = value; }
		}
		public string Yzy082
		{
            get { return yzy082; }
            set { yzy082 = value; }
		}
		public string Yzy083
		{
            get { return yzy083; }
            set { yzy083 = value; }
		}
		public string Yzy084
		{
            get { return yzy084; }
            set { yzy084 = value; }
		}
		public string Yzy085
		{
            get { return yzy085; }
            set { yzy085 = value; }
		}
		public string Yzy086
		{
            get { return yzy086; }
            set { yzy086 = value; }
		}
		public string Yzy087
		{
            get { return yzy087; }
            set { yzy087 = value; }
		}
		public string Yzy088
		{
            get { return yzy088; }
            set { yzy088 = value; }
		}
		public string Yzy089
		{
            get { return yzy089; }
            set { yzy089 = value; }
		}
		public string Yzy090
		{
            get { return yzy090; }
            set { yzy090 = value; }
		}
		public string Yzy091
		{
			get { return yzy091; }
			set { yzy091 = value; }
		}
		public string Aca111
		{
            get { return aca111; }
            set { aca111 = value; }
		}
		/// <summary>
		/// Yzy093 and Yzy094 are doubles. Like every double property here they never return null,
		/// so a missing value shows up as 0.0.
		/// </summary>
		public double Yzy093
		{
            get { return yzy093; }
            set { yzy093 = value; }
		}
		public double Yzy094
		{
            get { return yzy094; }
            set { yzy094 = value; }
		}
		public string Yzy095
		{
            get { return yzy095; }
            set { yzy095 = value; }
		}
		public string Yzy096
		{
            get { return yzy096; }
            set { yzy096 = value; }
		}
		public string Yzy097
		{
            get { return yzy097; }
            set { yzy097 = value; }
		}
		public string Yzy098
		{
            get { return yzy098; }
            set { yzy098 = value; }
		}
		public string Yzy099
		{
            get { return yzy099; }
            set { yzy099 = value; }
		}
		public string Yzy100
		{
            get { return yzy100; }
            set { yzy100 = value; }
		}
		public string Yzy101
		{
            get { return yzy101; }
            set { yzy101 = value; }
		}
		public string Yzy102
		{
            get { return yzy102; }
            set { yzy102 = value; }
		}
		public string Yzy103
		{
            get { return yzy103; }
            set { yzy103 = value; }
		}
		public string Yzy104
		{
            get { return yzy104; }
            set { yzy104 = value; }
		}
		public string Yzy105
		{
            get { return yzy105; }
            set { yzy105 = value; }
		}
		public string Yzy106
		{
            get { return yzy106; }
            set { yzy106 = value; }
		}
		public string Yzy107
		{
            get { return yzy107; }
            set { yzy107 = value; }
		}
		public string Yzy108
		{
            get { return yzy108; }
            set { yzy108 = value; }
		}
		public string Yzy109
		{
            get { return yzy109; }
            set { yzy109 = value; }
		}
		public string Yzy110
		{
            get { return yzy110; }
            set { yzy110 = value; }
		}
		public string Yzy111
		{
            get { return yzy111; }
            set { yzy111 = value; }
		}
		/// <summary>
		/// Eight int properties follow in a row. Each read returns exactly what the last set
		/// stored, or 0 if there was none.
		/// </summary>
		public int Yzy112
		{
            get { return yzy112; }
            set { yzy112 = value; }
		}
		public int Yzy113
		{
            get { return yzy113; }
            set { yzy113 = value; }
		}
		public int Yzy114
		{
            get { return yzy114; }
            set { yzy114 = value; }
		}
		public int Yzy115
		{
            get { return yzy115; }
            set { yzy115 = value; }
		}
		public int Yzy116
		{
            get { return yzy116; }
            set { yzy116 = value; }
		}
		public int Yzy117
		{
            get { return yzy117; }
            set { yzy117 = value; }
		}
		public int Yzy118
		{
            get { return yzy118; }
            set { yzy118 = value; }
		}
		public int Yzy119
		{
            get { return yzy119; }
            set { yzy119 = value; }
		}
		/// <summary>
		/// Yzy120 and Yzy121 are strings between the int run and the double run.
		/// </summary>
		public string Yzy120
		{
            get { return yzy120; }
            set { yzy120 = value; }
		}
		public string Yzy121
		{
            get { return yzy121; }
            set { yzy121 = value; }
		}
		/// <summary>
		/// This starts the run of double properties ending at Yzy160. Each is independent, so
		/// changing one never updates another.
		/// </summary>
		public double Yzy122
		{
            get { return yzy122; }
            set { yzy122 = value; }
		}
		public double Yzy123
		{
            get { return yzy123; }
            set { yzy123 = value; }
		}
		public double Yzy124
		{
            get { return yzy124; }
            set { yzy124 = value; }
		}
		public double Yzy125
		{
            get { return yzy125; }
            set { yzy125 = value; }
		}
		public double Yzy126
		{
            get { return yzy126; }
            set { yzy126 = value; }
		}
		public double Yzy127
		{
            get { return yzy127; }
            set { yzy127 = value; }
		}
		public double Yzy128
		{
            get { return yzy128; }
            set { yzy128 = value; }
		}
		public double Yzy129
		{
            get { return yzy129; }
            set { yzy129 = value; }
		}
		public double Yzy130
		{
            get { return yzy130; }
            set { yzy130 = value; }
		}
		public double Yzy131
		{
            get { return yzy131; }
            set { yzy131 = value; }
		}
		public double Yzy132
		{
            get { return yzy132; }
            set { yzy132 = value; }
		}
		public double Yzy133
		{
            get { return yzy133; }
            set { yzy133 = value; }
		}
		public double Yzy134
		{
            get { return yzy134; }
            set { yzy134 = value; }
		}
		public double Yzy135
		{
            get { return yzy135; }
            set { yzy135 = value; }
		}
		public double Yzy136
		{
            get { return yzy136; }
            set { yzy136 = value; }
		}
		public double Yzy137
		{
            get { return yzy137; }
            set { yzy137 = value; }
		}
		public double Yzy138
		{
            get { return yzy138; }
            set { yzy138 = value; }
		}
		public double Yzy139
		{
            get { return yzy139; }
            set { yzy139 = value; }
		}
		public double Yzy140
		{
            get { return yzy140; }
            set { yzy140 = value; }
		}
		public double Yzy141
		{
            get { return yzy141; }
            set { yzy141 = value; }
		}
		public double Yzy142
		{
            get { return yzy142; }
            set { yzy142 = value; }
		}
		public double Yzy143
		{
            get { return yzy143; }
            set { yzy143 = value; }
		}
		public double Yzy144
		{
            get { return yzy144; }
            set { yzy144 = value; }
		}
		public double Yzy145
		{
            get { return yzy145; }
            set { yzy145 = value; }
		}
		/// <summary>
		/// Values are stored without rounding: 12.345 is kept as the nearest double, and any
		/// rounding to a fixed number of decimals must happen outside this class.
		/// </summary>
		public double Yzy146
		{
            get { return yzy146; }
            set { yzy146 = value; }
		}
		public double Yzy147
		{
            get { return yzy147; }
            set { yzy147 = value; }
		}
		public double Yzy148
		{
            get { return yzy148; }
            set { yzy148 = value; }
		}
		public double Yzy149
		{
            get { return yzy149; }
            set { yzy149 = value; }
		}
		public double Yzy150
		{
            get { return yzy150; }
            set { yzy150 = value; }
		}
		public double Yzy151
		{
            get { return yzy151; }
            set { yzy151 = value; }
		}
		public double Yzy152
		{
            get { return yzy152; }
            set { yzy152 = value; }
		}
		public double Yzy153
		{
            get { return yzy153; }
            set { yzy153 = value; }
		}
		public double Yzy154
		{
            get { return yzy154; }
            set { yzy154 = value; }
		}
		public double Yzy155
		{
            get { return yzy155; }
            set { yzy155 = value; }
		}
		public double Yzy156
		{
            get { return yzy156; }
            set { yzy156 = value; }
		}
		public double Yzy157
		{
            get { return yzy157; }
            set { yzy157 = value; }
		}
		public double Yzy158
		{
            get { return yzy158; }
            set { yzy158 = value; }
		}
		public double Yzy159
		{
            get { return yzy159; }
            set { yzy159 = value; }
		}
		public double Yzy160
		{
            get { return yzy160; }
            set { yzy160 = value; }
		}
		/// <summary>
		/// Yzy161 through Yzy174 are string properties again, and each returns null until assigned.
		/// </summary>
		public string Yzy161
		{
            get { return yzy161; }
            set { yzy161 = value; }
		}
		public string Yzy162
		{
            get { return yzy162; }
            set { yzy162 = value; }
		}
		public string Yzy163
		{
            get { return yzy163; }
            set { yzy163 = value; }
		}
		public string Yzy164
		{
            get { return yzy164; }
            set { yzy164 = value; }
		}
		public string Yzy165
		{
            get { return yzy165; }
            set { yzy165 = value; }
		}
		public string Yzy166
		{
            get { return yzy166; }
            set { yzy166 = value; }
		}
		public string Yzy167
		{
            get { return yzy167; }
            set { yzy167 = value; }
		}
		public string Yzy168
		{
            get { return yzy168; }
            set { yzy168 = value; }
		}
		public string Yzy169
		{
            get { return yzy169; }
            set { yzy169 = value; }
		}
		public string Yzy170
		{
            get { return yzy170; }
            set { yzy170 = value; }
		}
		public string Yzy171
		{
            get { return yzy171; }
            set { yzy171 = value; }
		}
		public string Yzy172
		{
            get { return yzy172; }
            set { yzy172 = value; }
		}
		public string Yzy173
		{
			get { return yzy173; }
			set { yzy173 = value; }
		}
		/// <summary>
		/// Yzy174 is the last property of the record. A new value needs both a private field in the
		/// list above and a matching property, because nothing generates them.
		/// </summary>
		public string Yzy174
		{
			get { return yzy174; }
			set { yzy174 = value; }
		}		
        #endregion

        #region BaseModel member

        /// <summary>
        /// ID always returns 0 and its setter discards the value. After ID = 42, a read still
        /// yields 0, so every YbbaYD instance reports the same ID and ID cannot tell records apart.
        /// </summary>
        public override int ID
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }
        /// <summary>
        /// Fill ignores the reader and changes no field, so passing a populated IDataReader leaves
        /// the instance exactly as it was. Callers must copy column values into the properties
        /// themselves.
        /// </summary>
        public override void Fill(IDataReader dr)
        {
        }

        #endregion
    }
}
