using System;
using System.Collections.Concurrent;
using System.Reflection.Emit;

namespace CaldaNor
{
    public static class TypeHelper
    {
        /// <summary>
        /// Sizes never change for a type, so each is computed once and kept for the process
        /// lifetime.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, int> cache = new ConcurrentDictionary<Type, int>();

        /// <summary>
        /// gets the size in bytes of the given type
        /// </summary>
        /// <typeparam name="T">the type</typeparam>
        /// <returns>the size in bytes</returns>
        public static int SizeOf<T>(T? obj) where T : struct {
            // A null nullable value throws even though its type size is known.
            if(obj == null)
                throw new ArgumentNullException(nameof(obj));
            // Measures the Nullable<T> type, which includes the HasValue flag, so the result can
            // be larger than the size of T.
            return SizeOf(typeof(T?));
        }


        /// <summary>
        /// gets the size in bytes of the given type
        /// </summary>
        /// <typeparam name="T">the type</typeparam>
        /// <returns>the size in bytes</returns>
        public static int SizeOf<T>(T obj) {
            if(obj == null)
                throw new ArgumentNullException(nameof(obj));
            // Uses the runtime type, so a boxed struct passed as object is measured as the struct.
            return SizeOf(obj.GetType());
        }

        /// <summary>
        /// gets the size in bytes of the given type 
        /// </summary>
        /// <param name="typeArg">the type</param>
        /// <returns>the size in bytes</returns>
        public static int SizeOf(Type typeArg) {
            if(typeArg == null)
                throw new ArgumentNullException(nameof(typeArg));
            // Under concurrent first calls the factory may run more than once, but every run gives
            // the same size.
            return cache.GetOrAdd(
                typeArg,
                tArg => {
                    var method = new DynamicMethod("$", typeof(int), Type.EmptyTypes);

                    var il = method.GetILGenerator();
                    // The sizeof opcode gives the managed size; for a reference type that is the
                    // size of a reference, not of the object.
                    il.Emit(OpCodes.Sizeof, tArg);
                    il.Emit(OpCodes.Ret);

                    return ((Func<int>) method.CreateDelegate(typeof(Func<int>))).Invoke();
                });
        }
    }
}
