/*
 * Level asset holding chunk names and integer targets; _type is not serialized, so only subclass
 * code sets it and editor-made assets keep the enum default.
 */
using Enums;
using UnityEngine;

[CreateAssetMenu(fileName = "Level", menuName = "Drifty/Level", order = 2)]
public class LevelBlueprint : ScriptableObject
{
    [SerializeField] protected string[] _track;
    [SerializeField] private int[] _targets = new int[0];
    protected LevelType _type;

    public virtual string[] Track { get { return _track; } }
    public int[] Targets { get { return _targets; } }
    public LevelType Type { get { return _type; } }
}
