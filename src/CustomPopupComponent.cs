/*
 * Entitas component, marked single-entity in the UI pool, carrying a popup's header and body text.
 */
using Entitas;
using Entitas.CodeGenerator;

[SingleEntity]
[Ui]
public class CustomPopupComponent : IComponent
{
    public string header;
    public string context;
}
