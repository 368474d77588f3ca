/*
 * Wraps the role and facility web-service calls so callers get plain return values instead of
 * exceptions. Each call passes the current user's session. When a call throws, it re-logs in and
 * repeats itself only if FacadeCommon reports a timeout and the login succeeds; otherwise it
 * reports through RoleFacade_ErrorHandler and returns null or false. UpdateRoleFacilities combines
 * GetRoleFacilities, GetFacilitiesIds and FindFacilities to turn requested additions and removals
 * into only the changes still needed. CheckRolePermission reloads the current role's facilities
 * into the static cache field on every call and matches them by name.
 */
using System;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Controls;
using System.Collections.Generic;


namespace BriveTor.ASM.Facades
{
	/// <summary>
	/// Summary description for RoleFacade.
	/// </summary>
	public class RoleFacade: BaseFacade
    {

        /// <summary>
        /// Holds the facilities last loaded by CheckRolePermission; being static, it is shared by
        /// every caller, and each call overwrites it before reading it.
        /// </summary>
        private static Facility[] _cachedfacilities;

        /// <summary>
        /// Creates new roles
        /// </summary>
        /// <param name="roles"></param>
        /// <returns></returns>
        public static Role[] CreateNewRoles(Role[] roles)
        {
            // The roles the service returns are passed straight through; a failed call that is not
            // retried ends in null.
            try
            {
                
                return WebServiceFactory.ASMRole.Create( BaseFacade.UserProfile.Session, roles );
            }
            catch (Exception e)
            {
                // Retry needs both checks to hold: a timeout without a successful login falls
                // through to the error handler. The retry is a recursive call with the same
                // arguments, so a repeated timeout goes through this same check again; every
                // method below follows this pattern.
                if ( FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login() )
                {
                    return CreateNewRoles(roles);
                }
                string err_str = "There were errors saving new roles";
                RoleFacade_ErrorHandler(e,err_str);
            }
            return null;
        }

        /// <summary>
        /// Retrieves a list of roles
        /// </summary>
        /// <returns></returns>
        public static Role[] GetAllRoles()
        {
            try 
            {
                return WebServiceFactory.ASMRole.Read(BaseFacade.UserProfile.Session,new Int32[] {} );
            }
            catch ( Exception e )
            {
                if ( FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login() )
                {
                    return GetAllRoles();
                }
                string err_str = "There were errors retrieving the roles";
                RoleFacade_ErrorHandler(e,err_str);
            }
            return null;
        }
    
        /// <summary>
        /// saves changes made to roles
        /// </summary>
        /// <param name="roles"></param>
        /// <returns></returns>
		public static bool UpdateRoles(Role[] roles)
        {
            try
            {
                WebServiceFactory.ASMRole.Update(BaseFacade.UserProfile.Session,roles);
                return true;
            }
            catch ( Exception e )
            {
                if ( FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login() )
                {
                    return UpdateRoles(roles);
                }
                string err_str = "There were errors updating existing roles";
                RoleFacade_ErrorHandler(e,err_str);
            }
            return false;
        }

        /// <summary>
        /// Delete roles
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public static bool DeleteRoles(Int32[] roleId)
        {
            try
            {
                WebServiceFactory.ASMRole.Delete(BaseFacade.UserProfile.Session,roleId);
                return true;
            }
            catch ( Exception e )
            {
                if ( FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login() )
                {
                    return DeleteRoles(roleId);
                }
                string err_str = "There were errors deleting existing roles";
                RoleFacade_ErrorHandler(e,err_str);
            }
            return false;
        }


        /// <summary>
        /// Creates new roles facilities for a given role id
        /// </summary>
        /// <param name="roleId"></param>
        /// <param name="facilityIds"></param>
        /// <returns></returns>
        public static bool CreateNewRoleFacilities( Int32 roleId, Int32[] facilityIds )
        {
            try 
            {
                // Adds the ids exactly as given, with no check against facilities the role already
                // has; UpdateRoleFacilities is the path that filters those out first.
                WebServiceFactory.ASMRole.AddFacilities( BaseFacade.UserProfile.Session, roleId, facilityIds );
                return true;
            }
            catch (Exception e)
            {
                if ( FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login() )
                {
                    return CreateNewRoleFacilities(roleId, facilityIds);
                }
                string err_str = "There were errors saving new role facilities";
                RoleFacade_ErrorHandler(e,err_str);
            }
            return false;
        }

        /// <summary>
        /// Reads all facilities based upon the role id
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public static Facility[] GetRoleFacilities(Int32 roleId)
        {
            try 
            {
                // Errors are caught here and turned into null, which is why CheckRolePermission
                // and UpdateRoleFacilities test the result for null rather than catching
                // exceptions.
                return WebServiceFactory.ASMRole.ReadFacilities( BaseFacade.UserProfile.Session, roleId );
            }
            catch ( Exception e )
            {
                if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                {
                    return GetRoleFacilities(roleId);
                }
                string err_str = "There were errors reading role facilities";
                RoleFacade_ErrorHandler(e,err_str);
            }
            return null;
        }

        /// <summary>
        /// Reads through the facility service rather than the role service, passing an empty id
        /// array as GetAllRoles does, with the same timeout retry and null on failure.
        /// </summary>
        public static Facility[] GetAllFacilities()
        {
            try 
            {
                return WebServiceFactory.ASMFacility.Read( BaseFacade.UserProfile.Session, new Int32[] {} );
            }
            catch ( Exception e )
            {
                if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                {
                    return GetAllFacilities();
                }
                string err_str = "There were errors reading all facilities";
                RoleFacade_ErrorHandler(e,err_str);
            }
            return null;
        }

        /// <summary>
        /// Checks whether a user's role has the given permissions
        /// </summary>
        /// <param name="PrivilegeNames"></param>
        /// <returns></returns>
        public static bool CheckRolePermission(params string[] PrivilegeNames)
        {
            // Loads the facilities of the signed-in user's assigned role on every check rather
            // than reusing the cache; a null result, from a failed read, denies permission.
            try
            {
                _cachedfacilities = RoleFacade.GetRoleFacilities(BaseFacade.UserProfile.UserInfo.AssignedRole.Id);
                if (_cachedfacilities == null)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // GetRoleFacilities already catches its own service errors, so this covers
                // exceptions outside it, such as reading the user's role id. Unlike the other
                // methods it reports nothing and simply denies.
                if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                {
                    return CheckRolePermission(PrivilegeNames);
                }
                return false;
            }

            // now check each of the passed in strings for match
            foreach (Facility facility in _cachedfacilities)
            {
                foreach (String PrivilegeName in PrivilegeNames)
                {
                    // Upper-casing both sides makes the match case-insensitive: a facility named
                    // "Admin" satisfies "ADMIN". The first match with any of the names returns
                    // true, so several names form an either-or test; an empty name list returns
                    // false.
                    if (facility.Name.ToUpper() == PrivilegeName.ToUpper())
                        return true;
                }
            }
            return false;
        }

        public static void InvalidateRoles()
        {
        }


		/// <summary>
		/// Overwrite existing role facilities for a given roleId
		/// </summary>
		/// <param name="roleId"></param>
		/// <param name="addFacilitiesIds"></param>
		/// <param name="removeFacilitiesIds"></param>
		/// <returns></returns>
        public static bool UpdateRoleFacilities( Int32 roleId, Int32[] addFacilitiesIds, Int32[] removeFacilitiesIds )
		{
			// Works out a difference against what the role has now. Example: current ids {1,2,3},
			// add {3,4}, remove {2,5} gives removal {2}, since 5 is not assigned, and addition
			// {4}, since 3 is already assigned.
			try 
			{
                // retrieve exising facilities
				Facility[] roleFacilities = GetRoleFacilities(roleId);
				if (roleFacilities == null)
				{
					return false;
				}
				Int32[] roleFacilitiesIdArray = GetFacilitiesIds(roleFacilities);

				// present=true keeps current ids that appear in the removal list; a null removal
				// list gives an empty array, so nothing is removed.
				Int32[] removeExcludedFacilitiesIdArray = FindFacilities( roleFacilitiesIdArray, removeFacilitiesIds, true);
				// present=false keeps requested ids the role lacks; if the role has none, every
				// requested id is kept, and a repeated id in the request is kept each time.
				Int32[] addExcludedFacilitiesIdArray = FindFacilities( addFacilitiesIds, roleFacilitiesIdArray, false);

				// Empty differences skip the service call. Removals are sent before additions, so
				// if the addition throws, the removal has already been applied.
				if(removeExcludedFacilitiesIdArray!=null && removeExcludedFacilitiesIdArray.Length>0)
				{
					WebServiceFactory.ASMRole.RemoveFacilities( BaseFacade.UserProfile.Session, roleId, removeExcludedFacilitiesIdArray );
				}
				if(addExcludedFacilitiesIdArray!=null && addExcludedFacilitiesIdArray.Length>0)
				{
					WebServiceFactory.ASMRole.AddFacilities( BaseFacade.UserProfile.Session, roleId, addExcludedFacilitiesIdArray );
				}

				return true;
				
			}
			catch (Exception e)
			{
                // A retry recomputes the difference from a fresh read, so changes applied before
                // the timeout are not sent again.
                if ( FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login() )
                {
                    return UpdateRoleFacilities(roleId, addFacilitiesIds, removeFacilitiesIds);
                }
                string err_str = "There were errors updating existing role's facilities";
                RoleFacade_ErrorHandler(e,err_str);
                return false;
			}

		}



        /// <summary>
        /// Tags every error from this class with its file name before passing it to the inherited
        /// HandleError.
        /// </summary>
        private static void RoleFacade_ErrorHandler(Exception se, string err_str)
        {
            HandleError( "BriveTor.ASM.Facades.RoleFacade.cs", err_str, se );
        }

		/// <summary>
		/// Keeps, in original order, each id of allFacilities whose membership in
		/// someRoleFacilities equals present. Null or empty allFacilities, or a null
		/// someRoleFacilities, gives an empty array, never null. Each id is searched linearly, so
		/// cost is the product of the two lengths.
		/// </summary>
		public static Int32[] FindFacilities( Int32[] allFacilities, Int32[] someRoleFacilities, bool present)
		{
			List<int> facilitiesArrayExcluded = new List<int>();
			if(allFacilities!=null && allFacilities.Length>0 && someRoleFacilities!=null)
			{
				foreach(Int32 facility in allFacilities)
				{
					if(RoleFacade.FindFacility(facility, someRoleFacilities)==present)
					{
						facilitiesArrayExcluded.Add(facility);
					}
				}
			}
			return facilitiesArrayExcluded.ToArray();
		}
		
		/// <summary>
		/// Stops at the first equal id; a null array counts as not containing it.
		/// </summary>
		public static bool FindFacility(Int32 facility, Int32[] facilities)
		{
			bool exist = false;
			if(facilities!=null)
			{
				foreach(Int32 facilityInArray in facilities)
				{
					if(facilityInArray==facility)
					{
						exist=true;
						break;
					}
				}
			}
			return exist;
		}


        public static Int32[] GetFacilitiesIds(Facility[] facilities)
        {
            // Null and empty inputs both give a zero-length array; otherwise ids keep the order of
            // the facilities.
            Int32 facilitiesCount = (facilities!=null && facilities.Length>0)?facilities.Length:0;
            Int32[] facilitiesArray = new Int32[facilitiesCount];
            Int32 index=0;
            if(facilitiesCount > 0)
            {
                  foreach( Facility facility in facilities )
                  {
                      facilitiesArray[index] = facility.Id;
                      index++;
                   }
            }
            return facilitiesArray;
        }
      }
}
