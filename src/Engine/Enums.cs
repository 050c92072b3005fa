namespace WelsaLia.Engine
{
    /// <summary>
    /// The order matters: SelectItemDLG casts its combo box index to this type.
    /// </summary>
    public enum GameClasses
    {
        Warrior,
        Wizard,
        Shooter
    }

    public enum ToolClasses
    {
        Lockpick,
        ArmorRepair,
        WeaponRepair,
        Luck
    }
}
