namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders
{
    using Platform20.Common.Validation;

    /// <summary>
    /// This API accepts a specification of parameter requirements from a command model.
    /// The specification can include individually specified parameters, which may or may not be per-channel, and cross-validation rules between a set of up to 4 parameters. One command type may allow multiple child commands, but only a subset of those are possible together with the variables that are already part of that command model. The builder can be asked to define parameters for a specific child command index, by synthesizing the required commands from the command information available in the builder.
    /// </summary>
    public interface ICommandParameterBuilder
    {
        /// <summary>
        /// Transitions the builder to define parameters for a child command in per-injection scope.
        /// </summary>
        /// <param name="inject">The inject that has the child command</param>
        IInjectParameterBuilder ForInject(InjectRowIdentifier inject);

        /// <summary>
        /// Transitions the builder to define parameters for a child command at index <paramref name="childIndex"/>
        /// </summary>
        /// <param name="childIndex">The index of a child command</param>
        ICommandParameterBuilder ForChildCommand(int childIndex);

        /// <summary>
        /// Registers a cross-validation constraint between two parameters.
        /// <para>
        /// Note that while passing the parameter tokens in the same order as the generic type arguments is a requirement, it is also safe practice to pass the type specializations of the cross-validator in the same order as the underlying parameters - it may however be the same object, and should not change from model to model.
        /// </para>
        /// 
        /// Note also that a simpler, 3- and 2-parameter interface is offered by the <see cref="SpecializedAbstractCrossValidator" /> family of abstract classes.
        /// </summary>
        /// <typeparam name="T1">The type of the first parameter</typeparam>
        /// <typeparam name="T2">The type of the second parameter</typeparam>
        /// <param name="parameter1">The first parameter</param>
        /// <param name="parameter2">The second parameter</param>
        /// <param name="validator">The Cross-validator</param>
        void CrossValidate<T1, T2>(IParameterToken<T1> parameter1, IParameterToken<T2> parameter2, IValidator<T1, T2> validator);

        /// <summary>
        /// Registers a cross-validation constraint between three parameters.
        /// <para>
        /// Note that while passing the parameter tokens in the same order as the generic type arguments is a requirement, it is also safe practice to pass the type specializations of the cross-validator in the same order as the underlying parameters - it may however be the same object, and should not change from model to model.
        /// </para>
        /// 
        /// Note also that a simpler, 4- and 2-parameter interface is offered by the <see cref="SpecializedAbstractCrossValidator" /> family of abstract classes.
        /// </summary>
        /// <typeparam name="T1">The type of the first parameter</typeparam>
        /// <typeparam name="T2">The type of the second parameter</typeparam>
        /// <typeparam name="T3">The type of the third parameter</typeparam>
        /// <param name="parameter1">The first parameter</param>
        /// <param name="parameter2">The second parameter</param>
        /// <param name="parameter3">The third parameter</param>
        /// <param name="validator">The Cross-validator</param>
        void CrossValidate<T1, T2, T3>(IParameterToken<T1> parameter1, IParameterToken<T2> parameter2, IParameterToken<T3> parameter3, IValidator<T1, T2, T3> validator);

        /// <summary>
        /// Registers a cross-validation constraint between four parameters.
        /// <para>
        /// Note that while passing the parameter tokens in the same order as the generic type arguments is a requirement, it is also safe practice to pass the type specializations of the cross-validator in the same order as the underlying parameters - it may however be the same object, and should not change from model to model.
        /// </para>
        /// 
        /// Note also that a simpler, 3- and 2-parameter interface is offered by the <see cref="SpecializedAbstractCrossValidator" /> family of abstract classes.
        /// </summary>
        /// <typeparam name="T1">The type of the first parameter</typeparam>
        /// <typeparam name="T2">The type of the second parameter</typeparam>
        /// <typeparam name="T3">The type of the third parameter</typeparam>
        /// <typeparam name="T4">The type of the fourth parameter</typeparam>
        /// <param name="parameter1">The first parameter</param>
        /// <param name="parameter2">The second parameter</param>
        /// <param name="parameter3">The third parameter</param>
        /// <param name="parameter4">The fourth parameter</param>
        /// <param name="validator">The Cross-validator</param>
        void CrossValidate<T1, T2, T3, T4>(IParameterToken<T1> parameter1, IParameterToken<T2> parameter2, IParameterToken<T3> parameter3, IParameterToken<T4> parameter4, IValidator<T1, T2, T3, T4> validator);

        /// <summary>
        /// Sets the token order for the current model.
        /// </summary>
        /// <param name="tokenOrder">The token order</param>
        void SetOrder(params IParameterToken[] tokenOrder);
    }

    /// <summary>
    /// The command parameter builders can create a validation context from the parameter interface, independently of the underlying model.
    /// </summary>
    public interface ICrossValidationContextBuilder
    {
        /// <summary>
        /// Adds a validator to the context
        /// </summary>
        void AddValidator(System.Collections.Generic.IEnumerable<ParameterKey> parameters, Platform20.Common.Validation.IValidator validator);
    }
}
