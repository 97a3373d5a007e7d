namespace Solrato.Platform20.Control.MethodRun.FlowSystem{public class Spot{public string Name{get;internal set;}public Spot(string name){Name=name;}}}
