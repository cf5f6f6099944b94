/*
 * Three sort directions; None is zero and thus an unset field's value.
 */
namespace DevExpress.Xpo;

public enum SortDirection {
    None = 0,
    
    Ascending = 1,
    
    Descending = 2
}
