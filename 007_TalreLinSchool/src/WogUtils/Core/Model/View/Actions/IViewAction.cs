namespace TalreLin.WogUtils.Core.Model.View.Actions
{
    /// <summary>
    /// An action a view offers; nothing of this namespace is called yet, DrawBoardStateAsset only imports it.
    /// </summary>
    public interface IViewAction
    {
    }
}
