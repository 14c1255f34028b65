/*
 * Carries one typed value as event data; the constructor stores it through the settable Argument
 * property.
 */
using System;

namespace BaseClasses
{
    public class SingleEventArg<TArgument> : EventArgs
    {
        private TArgument Argument_;
        public SingleEventArg(TArgument argument)
        {
            Argument = argument;
        }

        public TArgument Argument
        {
            get { return Argument_; }
            set { Argument_ = value; }
        }
    }
}
