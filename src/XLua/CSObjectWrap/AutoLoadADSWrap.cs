/*
 * Exposes AutoLoadADS instances to Lua through xLua. __Register fills the type's object metatable
 * and class table, installing one static lua_CSFunction per method, property getter and property
 * setter. Each callback finds the ObjectTranslator for the calling Lua state and takes the target
 * object from stack index 1. It reads any further arguments from indices 2 and 3, calls the C#
 * member and pushes its result. Any C# exception inside a callback becomes a Lua error carrying
 * the exception text.
 */
using System;
using System.Collections.Generic;
using XLua;
using System.Collections;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    public class AutoLoadADSWrap
    {
		/// <summary>
		/// Each delegate lives in a static field, so one instance is shared by every Lua state that
		/// registers this type. Holding it in a field keeps it referenced while native Lua code
		/// holds it as a function pointer, so it is not garbage collected while Lua may still call
		/// it.
		/// </summary>
		private static XLua.LuaDLL.lua_CSFunction initSuccessFunc;
		private static XLua.LuaDLL.lua_CSFunction initFailFunc;
		private static XLua.LuaDLL.lua_CSFunction initADSFunc;
		private static XLua.LuaDLL.lua_CSFunction hasADSFunc;
		private static XLua.LuaDLL.lua_CSFunction playADSFunc;
		private static XLua.LuaDLL.lua_CSFunction pppFunc;
		private static XLua.LuaDLL.lua_CSFunction playFunc;
		private static XLua.LuaDLL.lua_CSFunction loadADSFunc;
		private static XLua.LuaDLL.lua_CSFunction isPlayingFunc;
		private static XLua.LuaDLL.lua_CSFunction aotoLoadADSFunc;
		private static XLua.LuaDLL.lua_CSFunction getPlaybackFailedFunc;
		private static XLua.LuaDLL.lua_CSFunction getPlaybackSuccessFunc;
		private static XLua.LuaDLL.lua_CSFunction setPlaybackFailedFunc;
		private static XLua.LuaDLL.lua_CSFunction setPlaybackSuccessFunc;
		private static XLua.LuaDLL.lua_CSFunction createInstanceFunc;
        
        public static void __Register(RealStatePtr L)
        {
        	// The translator is looked up per Lua state, so objects read or pushed through it
        	// belong to that state's object table.
        	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(AutoLoadADS);
			// The counts 0, 10, 2 and 2 are the metamethod, method, getter and setter entries
			// registered below. Keep them in step with the RegisterFunc calls whenever a member is
			// added or removed.
			Utils.BeginObjectRegister(type, L, translator, 0, 10, 2, 2, -1);
			
			// The null check creates each delegate only on the first registration; registering a
			// second Lua state reuses the same instances.
			if (initSuccessFunc == null) initSuccessFunc = new XLua.LuaDLL.lua_CSFunction(_m_initSuccess);
			// The string is the name Lua code uses, as in obj:initSuccess(), so changing it
			// changes the Lua-facing API without touching the C# member.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "initSuccess", initSuccessFunc);
			if (initFailFunc == null) initFailFunc = new XLua.LuaDLL.lua_CSFunction(_m_initFail);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "initFail", initFailFunc);
			if (initADSFunc == null) initADSFunc = new XLua.LuaDLL.lua_CSFunction(_m_initADS);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "initADS", initADSFunc);
			if (hasADSFunc == null) hasADSFunc = new XLua.LuaDLL.lua_CSFunction(_m_hasADS);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "hasADS", hasADSFunc);
			if (playADSFunc == null) playADSFunc = new XLua.LuaDLL.lua_CSFunction(_m_playADS);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "playADS", playADSFunc);
			if (pppFunc == null) pppFunc = new XLua.LuaDLL.lua_CSFunction(_m_ppp);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ppp", pppFunc);
			if (playFunc == null) playFunc = new XLua.LuaDLL.lua_CSFunction(_m_play);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "play", playFunc);
			if (loadADSFunc == null) loadADSFunc = new XLua.LuaDLL.lua_CSFunction(_m_loadADS);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "loadADS", loadADSFunc);
			if (isPlayingFunc == null) isPlayingFunc = new XLua.LuaDLL.lua_CSFunction(_m_isPlaying);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "isPlaying", isPlayingFunc);
			if (aotoLoadADSFunc == null) aotoLoadADSFunc = new XLua.LuaDLL.lua_CSFunction(_m_aotoLoadADS);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "aotoLoadADS", aotoLoadADSFunc);
			
			// Getter and setter for one property share a name but go into the separate GETTER_IDX
			// and SETTER_IDX tables. Reading obj.PlaybackFailedFuntion and assigning to it
			// therefore reach different functions.
			if (getPlaybackFailedFunc == null) getPlaybackFailedFunc = new XLua.LuaDLL.lua_CSFunction(_g_get_PlaybackFailedFuntion);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "PlaybackFailedFuntion", getPlaybackFailedFunc);
			if (getPlaybackSuccessFunc == null) getPlaybackSuccessFunc = new XLua.LuaDLL.lua_CSFunction(_g_get_PlaybackSuccessFunction);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "PlaybackSuccessFunction", getPlaybackSuccessFunc);
			
			if (setPlaybackFailedFunc == null) setPlaybackFailedFunc = new XLua.LuaDLL.lua_CSFunction(_s_set_PlaybackFailedFuntion);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "PlaybackFailedFuntion", setPlaybackFailedFunc);
			if (setPlaybackSuccessFunc == null) setPlaybackSuccessFunc = new XLua.LuaDLL.lua_CSFunction(_s_set_PlaybackSuccessFunction);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "PlaybackSuccessFunction", setPlaybackSuccessFunc);
			
			// No extra indexing handlers are supplied, so member lookup on instances uses only the
			// tables filled above.
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

			if (createInstanceFunc == null) createInstanceFunc = new XLua.LuaDLL.lua_CSFunction(__CreateInstance);
		    // The class table gets __CreateInstance as its creator, which lets Lua build a new
		    // object by calling the class.
		    Utils.BeginClassRegister(type, L, createInstanceFunc, 1, 0, 0);
            
			Utils.EndClassRegister(type, L, translator);
        }

		/// <summary>
		/// Marks the static method as a native callback; ahead-of-time builds such as IL2CPP need
		/// this for methods handed to Lua as function pointers.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // A constructor call from Lua leaves the class table plus any arguments on the
                // stack. AutoLoadADS() gives a top of 1 and is accepted, while AutoLoadADS(5)
                // gives 2 and falls through to the invalid-arguments error.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    AutoLoadADS gen_ret = new AutoLoadADS();
					// The new object is pushed to Lua, and returning 1 tells Lua that one result
					// is on the stack.
					translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when the argument count did not match. luaL_error raises the Lua error,
            // and its int return value just satisfies the callback signature.
            return LuaAPI.luaL_error(L, "invalid arguments to AutoLoadADS constructor!");
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_initSuccess(RealStatePtr L)
        {
		    try {
            
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Index 1 is the receiver from a colon call such as obj:initSuccess(). If that
                // value is not an AutoLoadADS the cast throws, and the catch block reports it as a
                // Lua error.
                AutoLoadADS gen_to_be_invoked = (AutoLoadADS)translator.FastGetCSObj(L, 1);
            
                {
                    gen_to_be_invoked.initSuccess(  );
                    
                    // Returning 0 tells Lua the call produces no results.
                    return 0;
                }
                
		    } catch (System.Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_initFail(RealStatePtr L)
        {
		    try {
            
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                AutoLoadADS gen_to_be_invoked = (AutoLoadADS)translator.FastGetCSObj(L, 1);
                // The message at index 2 is read as a string with no type check, so a Lua number
                // arrives as its text form.
                string _errorMess = LuaAPI.lua_tostring(L, 2);
            
                {
                    gen_to_be_invoked.initFail( _errorMess );
                    
                    return 0;
                }
                
		    } catch (System.Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_initADS(RealStatePtr L)
        {
		    try {
            
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                AutoLoadADS gen_to_be_invoked = (AutoLoadADS)translator.FastGetCSObj(L, 1);
            
                {
                    // Same pattern as initSuccess: no arguments beyond the receiver and no
                    // results.
                    gen_to_be_invoked.initADS(  );
                    
                    return 0;
                }
                
		    } catch (System.Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_hasADS(RealStatePtr L)
        {
		    try {
            
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                AutoLoadADS gen_to_be_invoked = (AutoLoadADS)translator.FastGetCSObj(L, 1);
            
                {
                    bool gen_ret = gen_to_be_invoked.hasADS(  );
                    // The bool is pushed as a Lua boolean, and 1 is returned so the caller
                    // receives exactly that value.
                    LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    return 1;
                }
                
		    } catch (System.Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_playADS(RealStatePtr L)
        {
		    try {
            
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                AutoLoadADS gen_to_be_invoked = (AutoLoadADS)translator.FastGetCSObj(L, 1);
                // Both strings are read by position from indices 2 and 3 and passed to playADS in
                // that order, so Lua callers must keep the same argument order.
                string _firstParam = LuaAPI.lua_tostring(L, 2);
                string name = LuaAPI.lua_tostring(L, 3);
                
                {
                    bool gen_ret = gen_to_be_invoked.playADS( _firstParam, name );
                    // playADS's bool result goes back to Lua as its single return value.
                    LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    return 1;
                }
                
		    } catch (System.Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ppp(RealStatePtr L)
        {
		    try {
            
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                AutoLoadADS gen_to_be_invoked = (AutoLoadADS)translator.FastGetCSObj(L, 1);
            
                {
                    // Calls ppp on the receiver with no arguments and returns no results to Lua.
                    gen_to_be_invoked.ppp(  );
                    
                    return 0;
                }
                
		    } catch (System.Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_play(RealStatePtr L)
        {
		    try {
            
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                AutoLoadADS gen_to_be_invoked = (AutoLoadADS)translator.FastGetCSObj(L, 1);
                // Same positional reading as playADS, but play returns nothing, so the wrapper
                // returns 0 instead of pushing a value.
                string _firstParam = LuaAPI.lua_tostring(L, 2);
                string _secondParam = LuaAPI.lua_tostring(L, 3);
                
                {
                    gen_to_be_invoked.play( _firstParam, _secondParam );
                    
                    return 0;
                }
                
		    } catch (System.Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_loadADS(RealStatePtr L)
        {
		    try {
            
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                AutoLoadADS gen_to_be_invoked = (AutoLoadADS)translator.FastGetCSObj(L, 1);
                
                // The overload is chosen by argument count. obj:loadADS() leaves a top of 1 and
                // calls the parameterless form. obj:loadADS(a) leaves a top of 2 and calls the ADS
                // form, but only when a is assignable to ADS.
                if(gen_param_count == 1)
                {
                    
                    gen_to_be_invoked.loadADS(  );
                    
                    return 0;
                }
                if(gen_param_count == 2&& translator.Assignable<ADS>(L, 2))
                {
					// GetObject converts the Lua value, already checked by Assignable, back to the
					// ADS instance.
					ADS _ads = (ADS)translator.GetObject(L, 2, typeof(ADS));
					
                    gen_to_be_invoked.loadADS( _ads );
                    
                    return 0;
                }
                
		    } catch (System.Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
            
            // This line sits outside the try block so that any call matching neither overload ends
            // here with a Lua error instead of returning silently. Examples are obj:loadADS("x")
            // and obj:loadADS(a, b).
            return LuaAPI.luaL_error(L, "invalid arguments to AutoLoadADS.loadADS!");
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_isPlaying(RealStatePtr L)
        {
		    try {
            
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                AutoLoadADS gen_to_be_invoked = (AutoLoadADS)translator.FastGetCSObj(L, 1);
            
                {
                    // The bool result is pushed as a Lua boolean, so Lua can test it directly in a
                    // condition.
                    bool gen_ret = gen_to_be_invoked.isPlaying(  );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    return 1;
                }
                
		    } catch (System.Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_aotoLoadADS(RealStatePtr L)
        {
		    try {
            
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                AutoLoadADS gen_to_be_invoked = (AutoLoadADS)translator.FastGetCSObj(L, 1);
            
                {
                    System.Collections.IEnumerator gen_ret = gen_to_be_invoked.aotoLoadADS(  );
                    // PushAny pushes the returned enumerator as C# object userdata, letting Lua
                    // hold it and pass it back to C# code.
                    translator.PushAny(L, gen_ret);
                    
                    return 1;
                }
                
		    } catch (System.Exception gen_e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
		    }
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_PlaybackFailedFuntion(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                AutoLoadADS gen_to_be_invoked = (AutoLoadADS)translator.FastGetCSObj(L, 1);
                // The getter receives the object at index 1 and pushes the current string value as
                // its single result; it returns 1 after the try block.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.PlaybackFailedFuntion);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_PlaybackSuccessFunction(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                AutoLoadADS gen_to_be_invoked = (AutoLoadADS)translator.FastGetCSObj(L, 1);
                // Same as the failure getter, reading PlaybackSuccessFunction instead.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.PlaybackSuccessFunction);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_PlaybackFailedFuntion(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                AutoLoadADS gen_to_be_invoked = (AutoLoadADS)translator.FastGetCSObj(L, 1);
                // The assigned value sits at index 2 and is stored as a string with no type check.
                // The setter returns 0 because an assignment yields no Lua results.
                gen_to_be_invoked.PlaybackFailedFuntion = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_PlaybackSuccessFunction(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                AutoLoadADS gen_to_be_invoked = (AutoLoadADS)translator.FastGetCSObj(L, 1);
                // Same as the failure setter, writing PlaybackSuccessFunction; any exception
                // raised by the assignment becomes a Lua error.
                gen_to_be_invoked.PlaybackSuccessFunction = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
    }
}
