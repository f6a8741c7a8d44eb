/*
 * Keys for UISystem's panels, matching the names of the child objects it finds.
 */
namespace NORTERIX
{
public enum PanelType
{
    MenuPanel,
    CityPanel,
    FoodPanel,
    TopPanel,
    AudioMenuPanel
}
}
