/*
 * Wraps a non-generic enumerator so it can be used as a typed IEnumerator, converting each element
 * as it is read; moving and resetting pass straight through to the source.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ObroRo.CSS.ToolBox.Collections
{
    public class ProxyingEnumerator<TConvertTo> : IEnumerator<TConvertTo>
    {
        private readonly IEnumerator _sourceEnumerator;
        private readonly Func<object, TConvertTo> _converter;

        public ProxyingEnumerator(IEnumerator sourceEnumerator, Func<object, TConvertTo> converter)
        {
            if (sourceEnumerator == null)
                throw new ArgumentNullException("sourceEnumerator");

            if (converter == null)
                throw new ArgumentNullException("converter");

            _sourceEnumerator = sourceEnumerator;
            _converter = converter;
        }

        public void Dispose()
        {
            // Non-generic enumerators need not be disposable, so the source is disposed only when
            // it implements IDisposable.
            var dx = _sourceEnumerator as IDisposable;

            if (dx != null)
                dx.Dispose();
        }

        public bool MoveNext()
        {
            return _sourceEnumerator.MoveNext();
        }

        public void Reset()
        {
            _sourceEnumerator.Reset();
        }

        public TConvertTo Current
        {
            // The converter runs on every read of Current, so reading it twice converts the same
            // element twice.
            get { return _converter(_sourceEnumerator.Current); }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }
    }
}
