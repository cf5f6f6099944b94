/*
 * Fee upload and cancel-upload contract; JMYBInterFace implements it and MainFactory.Create
 * returns it.
 */
namespace AlneDor.YBInterface
{
    public interface YbProvider
    {
        object UpLoadFee();
        string CancelUpLoadFee();

    }
}
