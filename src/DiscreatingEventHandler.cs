/*
 * Declares the parameterless delegate raised as objects begin unhooking their event handlers.
 */
namespace DorvoVan.Game
{
    delegate void DiscreatingEventHandler();
}
