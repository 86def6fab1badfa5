/*
 * Folds a sequence left to right from a seed, returning the seed unchanged when the sequence is
 * empty.
 */
using System;
using System.Collections.Generic;

namespace BrameRo.RadarDecoding.ShapeFileFormatters
{
    public static class LinqExtensions
    {
        public static R Aggregate<T,R>(IEnumerable<T> e,R seed, Func<R,T,R> acc) 
        {
            R val = seed;
            foreach(T t in e) 
            {
                val = acc(val, t);
            }
            return val;
        }
    }
}
