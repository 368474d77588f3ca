/*
 * Decides whether a user would pass the directory checks for applying a policy object: read and
 * list rights plus control access on constants.ApplyGroupPolicyGuid. When the authz
 * ResourceManager can be built, SetContext creates a client context for the user and Check runs
 * two native access checks. Otherwise SetContext gathers a SID list and Check walks the DACL
 * itself. SetContext must run before Check and can be called again to reuse the instance for
 * another user.
 */
using System.Security.AccessControl;
using System.Security.Principal;
using System.Collections.Generic;
using BriveTor.ASM.Integration.Authz;		// used to compute effective security (constrain user triggers to valid groups)

namespace BriveTor.ASM.Integration.Ads
{
  public class GpoApplyAccessCheck : System.IDisposable
  {
    /// <summary>
    /// One-element buffers that the pinned reply points at, so the result of the latest AccessCheck
    /// is read from _granted[0] and _error[0].
    /// </summary>
    private uint[]			_granted;
    private uint[]			_error;
    /// <summary>
    /// These stay pinned until Dispose because the object type list, request and reply hold raw
    /// addresses into them.
    /// </summary>
    private PinnedObject		_pinned_object_guid;
    private PinnedObject		_pinned_object_list;
    private PinnedObject		_pinned_granted;
    private PinnedObject		_pinned_error;
    private BriveTor.ASM.Integration.Authz.ResourceManager	_authz;
    private Context			_context;
    private AccessRequest		_request;
    private AccessRequest		_object_request;
    private AccessReply			_reply;
    private List<SecurityIdentifier>	_sids;

    public GpoApplyAccessCheck()
    {
      _request.DesiredAccess				= 0x00020014;	// READ_CONTROL | ADS_RIGHT_DS_READ_PROP | ADS_RIGHT_ACTRL_DS_LIST
      _object_request.DesiredAccess			= 0x00000100;	// ADS_RIGHT_DS_CONTROL_ACCESS
      try
      {
	_authz		= new BriveTor.ASM.Integration.Authz.ResourceManager();

	_reply		= new AccessReply();

	_granted	= new uint[1];
	_error		= new uint[1];

	// The GUID is pinned first because the list entry stores its address, and the list is then
	// pinned so the object request can point at it.
	_pinned_object_guid = new PinnedObject(constants.ApplyGroupPolicyGuid);
	ObjectTypeList otl;
	otl.Level		= 0;
	otl.Sbz			= 0;
	otl.ObjectType		= _pinned_object_guid.Address;
	_pinned_object_list	= new PinnedObject(otl);

	_object_request.ObjectTypeListLength	= 1;
	_object_request.ObjectTypeList		= _pinned_object_list.Address;

	_pinned_granted		= new PinnedObject(_granted);
	_pinned_error		= new PinnedObject(_error);
	_reply.ResultListLength	= 1;
	_reply.GrantedAccessMask	= _pinned_granted.Address;
	_reply.Error			= _pinned_error.Address;
      }
      catch (System.Exception)
      {
	// On any setup failure _authz ends up null, which sends SetContext down the SID-list fallback.
	if (_authz != null)
	{
	  _authz.Dispose();
	}
	_authz	= null;
      }
    }
    public void Dispose()
    {
      if (_pinned_error != null)
      {
	_pinned_error.Dispose();
      }
      if (_pinned_granted != null)
      {
	_pinned_granted.Dispose();
      }

      if (_pinned_object_guid != null)
      {
	_pinned_object_guid.Dispose();
      }
      if (_pinned_object_list != null)
      {
	_pinned_object_list.Dispose();
      }

      if (_authz != null)
      {
	_authz.Dispose();
      }
      if (_context != null)
      {
	_context.Dispose();
      }
    }
    public void SetContext(Connection ads, User user)
    {
      if (_context != null)
      {
	_context.Dispose();
      }
      _context	= null;

      bool fallback = (_authz == null);
      if (_authz != null)	// authz.dll is present (3.4)
      {
	try
	{
	  // try to create context from the SID; if this fails due to cross-domain for a workstation, fail over to SE_TOKEN_USER
	  _context = _authz.ContextFromSID(ContextFlags.NoTokenGroups, user.SecurityIdentifier);
	  // With NoTokenGroups the context starts without groups, so the directory token groups are
	  // added here; a throw from either call leads to the second attempt.
	  _context.AddSids(user.get_groups(ads).ToArray());
	}
	catch (System.Exception)
	{
	  try
	  {
	    // Here authz works out group membership itself; if this also fails, the SID-list fallback
	    // is used.
	    _context = _authz.ContextFromSID(ContextFlags.None, user.SecurityIdentifier);
	  }
	  catch (System.Exception)
	  {
	    if (_context != null)
	    {
	      _context.Dispose();
	    }
	    _context	= null;
	    fallback	= true;
	  }
	}
      }
      // The fallback set is the user's directory groups, the user's own SID and two well-known
      // SIDs.
      if (fallback)
      {
	_sids	= user.get_groups(ads);
	_sids.Add(user.SecurityIdentifier);

	_sids.Add(new SecurityIdentifier("S-1-5-4"));	// WELL_KNOWN_SID_TYPE INTERACTIVE
	_sids.Add(new SecurityIdentifier("S-1-5-11"));	// WELL_KNOWN_SID_TYPE AUTHENTICATED_USER_SID
      }
    }
    /// <summary>
    /// Returns true only when both the rights in _request and the control-access right on the
    /// policy GUID are fully granted.
    /// </summary>
    public bool Check(RawSecurityDescriptor sd)
    {
      if (_context != null)			// authz.dll is present (3.4)
      {
	_context.AccessCheck(sd, ref _request, ref _reply);
	// A nonzero error or any requested bit missing fails the check, so a granted mask of
	// 0x00020004 lacks 0x10 and returns false.
	if (_error[0] != 0 || (_granted[0] & _request.DesiredAccess) != _request.DesiredAccess)
	{
	  return(false);
	}
	
	_context.AccessCheck(sd, ref _object_request, ref _reply);
	if (_error[0] != 0 || (_granted[0] & _object_request.DesiredAccess) != _object_request.DesiredAccess)
	{
	  return(false);
	}
	return(true);
      }

      // With no context, allows for matching SIDs are OR-ed together, while a matching deny
      // touching a requested bit returns false at once, wherever it sits in the DACL.
      var enumerator	= sd.DiscretionaryAcl.GetEnumerator();
      int granted	= 0;
      int object_granted= 0;
      while (enumerator.MoveNext())
      {
	var common_ace = enumerator.Current as CommonAce;
	if (common_ace != null)
	{
	  // Flag 0x08 is AceFlags.InheritOnly, which marks ACEs that don't apply to this object
	  // itself; ACEs for SIDs outside _sids are skipped too.
	  if (((int) common_ace.AceFlags & 0x08) != 0 || !_sids.Contains(common_ace.SecurityIdentifier))
	  {
	    continue;
	  }
	  switch (common_ace.AceType)
	  {
	    case AceType.AccessAllowed:
	    case AceType.AccessAllowedCallback:
	      granted	|= common_ace.AccessMask;
	      break;
	    case AceType.AccessDenied:
	    case AceType.AccessDeniedCallback:
	      if ((common_ace.AccessMask & _request.DesiredAccess) != 0)
	      {
		return(false);
	      }
	      break;
	  }
	}
	var object_ace = enumerator.Current as ObjectAce;
	if (object_ace != null)
	{
	  // Object ACEs count only when they name the policy GUID.
	  if (((int) object_ace.AceFlags & 0x08) != 0 || object_ace.ObjectAceType != constants.ApplyGroupPolicyGuid || !_sids.Contains(object_ace.SecurityIdentifier))
	  {
	    continue;
	  }
	  switch (object_ace.AceType)
	  {
	    case AceType.AccessAllowedObject:
	    case AceType.AccessAllowedCallbackObject:
	      object_granted	|= object_ace.AccessMask;
	      break;
	    case AceType.AccessDeniedObject:
	    case AceType.AccessDeniedCallbackObject:
	      if ((object_ace.AccessMask & _object_request.DesiredAccess) != 0)
	      {
		return(false);
	      }
	      break;
	  }
	}
      }
      // Allows of 0x00020004 and 0x00000010 OR to 0x00020014 and meet the request.
      if ((granted & _request.DesiredAccess) != _request.DesiredAccess)
      {
	return(false);
      }
      if ((object_granted & _object_request.DesiredAccess) != _object_request.DesiredAccess)
      {
	return(false);
      }
      return(true);
    }
  };
}
