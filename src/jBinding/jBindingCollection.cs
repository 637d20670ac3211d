/*
 * A jMultiBinding subtype that overrides the internal FromData and ToData transfer steps and adds
 * no state of its own.
 */
using System;


namespace solbeBex.Client.Presentation.jBinding
{
    public class jBindingCollection : jMultiBinding
    {

        public jBindingCollection()
        {
        }

        internal override void FromData()
        {
            throw new System.NotImplementedException();
        }

        internal override void ToData()
        {
            throw new System.NotImplementedException();
        }
    }
}
