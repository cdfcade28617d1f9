// Which view a BrarovoDataViewControl shows.
namespace Brarovo.UI.Common
{
    public enum BrarovoDataViewState
    {
        TreeList,
        GridView
    }
}
