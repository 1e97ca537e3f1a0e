// Stand-in for the weaver of the ReactiveUI.Fody package (not served). For every auto-property
// carrying ReactiveUI.Fody.Helpers.ReactiveAttribute on a class implementing ReactiveUI.IReactiveObject,
// the setter body becomes: this.RaiseAndSetIfChanged(ref <backing field>, value, "Name");
using System.Collections.Generic;
using System.Linq;
using Fody;
using Mono.Cecil;
using Mono.Cecil.Cil;

public class ModuleWeaver : BaseModuleWeaver
{
    const string ReactiveAttributeName = "ReactiveUI.Fody.Helpers.ReactiveAttribute";

    public override IEnumerable<string> GetAssembliesForScanning()
    {
        yield return "ReactiveUI";
    }

    public override bool ShouldCleanReference => false;

    /// <summary>
    /// Only [Reactive] properties are rewritten here; the package's weaver also handles
    /// [ObservableAsProperty] and [ReactiveDependency].
    /// </summary>
    public override void Execute()
    {
        var marked = ModuleDefinition.GetTypes()
            .SelectMany(t => t.Properties)
            .Where(p => p.CustomAttributes.Any(a => a.AttributeType.FullName == ReactiveAttributeName))
            .ToList();
        if (marked.Count == 0)
            return;
        var reactiveObject = FindTypeDefinition("ReactiveUI.IReactiveObject");
        var extensions = FindTypeDefinition("ReactiveUI.IReactiveObjectExtensions");
        var raiseAndSet = ModuleDefinition.ImportReference(
            extensions.Methods.Single(m => m.Name == "RaiseAndSetIfChanged" && m.Parameters.Count == 4));

        foreach (var property in marked)
        {
            var type = property.DeclaringType;
            if (!ImplementsReactiveObject(type, reactiveObject))
            {
                WriteError($"Property {type.FullName}.{property.Name} is marked [Reactive] but {type.FullName} does not implement IReactiveObject.");
                continue;
            }
            if (property.SetMethod == null || property.SetMethod.IsStatic)
            {
                WriteError($"Property {type.FullName}.{property.Name} is marked [Reactive] but has no instance setter.");
                continue;
            }
            var field = type.Fields.FirstOrDefault(f => f.Name == $"<{property.Name}>k__BackingField");
            if (field == null)
            {
                // Hand-written property (it raises on its own): nothing to weave.
                WriteWarning($"Property {type.FullName}.{property.Name} is marked [Reactive] but is not an auto-property; left as written.");
                continue;
            }
            Weave(type, property, field, raiseAndSet);
        }
    }

    void Weave(TypeDefinition type, PropertyDefinition property, FieldDefinition field, MethodReference raiseAndSet)
    {
        TypeReference self = type;
        FieldReference fieldRef = field;
        if (type.HasGenericParameters)
        {
            var instance = new GenericInstanceType(type);
            foreach (var p in type.GenericParameters)
                instance.GenericArguments.Add(p);
            self = instance;
            fieldRef = new FieldReference(field.Name, field.FieldType, instance);
        }
        var call = new GenericInstanceMethod(raiseAndSet);
        call.GenericArguments.Add(self);
        call.GenericArguments.Add(property.PropertyType);

        var setter = property.SetMethod;
        var body = setter.Body;
        body.Instructions.Clear();
        body.ExceptionHandlers.Clear();
        body.Variables.Clear();
        var il = body.GetILProcessor();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldflda, fieldRef);
        il.Emit(OpCodes.Ldarg, setter.Parameters[setter.Parameters.Count - 1]);
        il.Emit(OpCodes.Ldstr, property.Name);
        il.Emit(OpCodes.Call, call);
        il.Emit(OpCodes.Pop);
        il.Emit(OpCodes.Ret);
    }

    static bool ImplementsReactiveObject(TypeDefinition type, TypeDefinition reactiveObject)
    {
        for (var t = type; t != null; t = t.BaseType?.Resolve())
        {
            if (t.FullName == reactiveObject.FullName || t.Interfaces.Any(i => i.InterfaceType.FullName == reactiveObject.FullName))
                return true;
        }
        return false;
    }
}
