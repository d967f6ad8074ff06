/*
 * Data-free UI-pool flag component carrying no fields; presence alone counts.
 */
using Entitas;

[Ui]
public class TriggerLastCallComponent : IComponent
{

}
