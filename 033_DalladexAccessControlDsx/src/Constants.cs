/*
 * Holds the string constants the driver uses to build import scripts and name their files. These
 * are XML node names, the caret wrappers around each data value, the write and delete commands
 * that close a table block, and the table and field keywords.
 */
namespace Dalladex.AccessControl.Dsx
{
    /// <summary>
    ///  Stores string constants used in the module.
    /// </summary>
    class Constants
    {
        #region XML nodes

        //Node names used for XML result and XML settings serialization.
        public const string XmlNodeResult = "result";
        public const string XmlNodeErrorMessage = "errormessage";

        public const string XmlNodeDsxConnector = "connector";
        public const string XmlNodeCardSourceProperties = "cardsourceproperties";

        #endregion XML nodes

        #region Script Syntax

        //Dsx import file script syntax
        public const string DsxDataPrefix = "^";
        /// <summary>
        /// FormatDataValue removes every prefix caret from data, so no caret inside a value reaches
        /// the file and none can end it early.
        /// </summary>
        public const string DsxDataSuffix = "^^^";

        public const string DsxTableCommandWrite = "W";
        public const string DsxTableCommandDelete = "D";

        #endregion Script Syntax

        #region Script Tables
        public const string DsxTableNames = "T Names";
        public const string DsxTableUdf = "T UDF";
        public const string DsxTableCards = "T Cards";
        public const string DsxTableImages = "T Images";

        #endregion Script Tables

        #region Script Table Fields
        public const string DsxFieldFirstName = "F FName";
        public const string DsxFieldLastName = "F LName";
        public const string DsxFieldCompany = "F Company";
        public const string DsxFieldVisitor = "F Visitor";
        public const string DsxFieldUdfNum = "F UdfNum";
        public const string DsxfieldUdfText = "F UdfText";
        public const string DsxFieldCardCode = "F Code";
        public const string DsxFieldCardNum = "F CardNum";
        public const string DsxFieldPin = "F PIN";
        public const string DsxFieldStartDate = "F StartDate";
        public const string DsxFieldStopDate = "F StopDate";
        public const string DsxFieldAccessLevel = "F AddAcl";
        public const string DsxFieldImgType = "F ImgType";
        public const string DsxFieldFileName = "F FileName";
        #endregion Script Table Fields

        #region Import File Name Prefix
        /// <summary>
        /// GenerateImportFilePath looks for this prefix plus *.txt in the import folder and strips
        /// it to read the number, so ^Imp12.txt gives 12.
        /// </summary>
        public const string ImportFileNamePrefix = "^Imp"; 
        #endregion Import File Name Prefix
    }
}
