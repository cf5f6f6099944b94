/*
 * Holds two readonly query operands, a node column and its sub-node column, set once in the
 * constructor.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.DB;
namespace DevExpress.Xpo.DB.Helpers {
    public class ReferenceElement {
        public readonly QueryOperand NodeColumn;
        public readonly QueryOperand SubNodeColumn;
        public ReferenceElement(QueryOperand nodeColumn, QueryOperand subNodeColumn) {
            this.NodeColumn = nodeColumn;
            this.SubNodeColumn = subNodeColumn;
        }
    }
}
