-- Prosody configuration for the jabber-net stand-in: a local XMPP server on 127.0.0.1 for chat.
-- start-prosody.sh sets PROSODY_RUN_DIR, the folder that holds the run's data, pid and log.
run_as_root = true
interfaces = { "127.0.0.1" }
c2s_ports = { 5222 }
data_path = ENV_PROSODY_RUN_DIR .. "/data"
pidfile = ENV_PROSODY_RUN_DIR .. "/prosody.pid"
log = { info = ENV_PROSODY_RUN_DIR .. "/prosody.log" }
certificates = ENV_PROSODY_RUN_DIR .. "/data"

modules_enabled = { "disco", "saslauth", "register", "posix" }
modules_disabled = { "s2s", "offline" }

-- No TLS: plain SASL over the unencrypted local connection.
c2s_require_encryption = false
allow_unencrypted_plain_auth = true
allow_registration = true
authentication = "internal_plain"

-- The host names are the defaults of BrameRo's settings ChatServer and ChatConferenceServer.
VirtualHost "127.0.0.1"

-- Rooms are public so that the conference host lists them.
Component "conference.127.0.0.1" "muc"
    muc_room_default_public = true
