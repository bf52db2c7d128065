// Stand-in for the SDK's native library GSPJsonBinder and the platform's server behind it. It answers
// the JSON requests of the C# side from state kept in this process; it is not the real service.
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <map>
#include <mutex>
#include <string>
#include <vector>
#include <pwd.h>
#include <unistd.h>

namespace {

// Codes of GSPResultCode.cs.
const int SUCCESS = 0, INVALID_ARGUMENT = -1, NOT_INITIALIZED = -101, NOT_CHECKED_IN = -102,
	NOT_FOUND = -104, SERVER_REFUSED = -105, INVALID_UID = -106;

const char* const SDK_VERSION = "1.0.0-standin";

struct Value
{
	enum Kind { NUL, BOOL, NUMBER, STRING, ARRAY, OBJECT } kind = NUL;
	bool boolean = false;
	double number = 0;
	std::string text;
	std::vector<Value> items;
	std::map<std::string, Value> members;

	const Value* get(const std::string& key) const
	{
		auto found = members.find(key);
		return kind == OBJECT && found != members.end() ? &found->second : nullptr;
	}

	// The member's text when it is a string; fallback otherwise.
	std::string string(const std::string& key, const std::string& fallback = "") const
	{
		const Value* member = get(key);
		return member && member->kind == STRING ? member->text : fallback;
	}
};

class Parser
{
public:
	explicit Parser(const char* text) : p(text) {}

	bool parseDocument(Value& out)
	{
		if (!parse(out))
			return false;
		skip();
		return *p == 0;
	}

private:
	const char* p;

	void skip()
	{
		while (*p == ' ' || *p == '\t' || *p == '\n' || *p == '\r')
			++p;
	}

	bool literal(const char* word)
	{
		size_t length = strlen(word);
		if (strncmp(p, word, length) != 0)
			return false;
		p += length;
		return true;
	}

	bool hex4(unsigned& code)
	{
		code = 0;
		for (int i = 0; i < 4; ++i, ++p)
		{
			char c = *p;
			code <<= 4;
			if (c >= '0' && c <= '9') code |= c - '0';
			else if (c >= 'a' && c <= 'f') code |= c - 'a' + 10;
			else if (c >= 'A' && c <= 'F') code |= c - 'A' + 10;
			else return false;
		}
		return true;
	}

	static void appendUtf8(std::string& out, unsigned code)
	{
		if (code < 0x80)
			out += char(code);
		else if (code < 0x800)
			out += {char(0xC0 | code >> 6), char(0x80 | (code & 0x3F))};
		else if (code < 0x10000)
			out += {char(0xE0 | code >> 12), char(0x80 | (code >> 6 & 0x3F)), char(0x80 | (code & 0x3F))};
		else
			out += {char(0xF0 | code >> 18), char(0x80 | (code >> 12 & 0x3F)), char(0x80 | (code >> 6 & 0x3F)), char(0x80 | (code & 0x3F))};
	}

	bool parseString(std::string& out)
	{
		++p;
		while (*p != '"')
		{
			if (*p == 0 || (unsigned char)*p < 0x20)
				return false;
			if (*p != '\\')
			{
				out += *p++;
				continue;
			}
			++p;
			char c = *p++;
			switch (c)
			{
			case '"': case '\\': case '/': out += c; break;
			case 'b': out += '\b'; break;
			case 'f': out += '\f'; break;
			case 'n': out += '\n'; break;
			case 'r': out += '\r'; break;
			case 't': out += '\t'; break;
			case 'u':
			{
				unsigned code, low;
				if (!hex4(code))
					return false;
				// A high surrogate joins the low one that follows it.
				if (code >= 0xD800 && code < 0xDC00 && p[0] == '\\' && p[1] == 'u')
				{
					p += 2;
					if (!hex4(low) || low < 0xDC00 || low > 0xDFFF)
						return false;
					code = 0x10000 + ((code - 0xD800) << 10) + (low - 0xDC00);
				}
				appendUtf8(out, code);
				break;
			}
			default:
				return false;
			}
		}
		++p;
		return true;
	}

	bool parse(Value& out)
	{
		skip();
		if (*p == '{')
		{
			out.kind = Value::OBJECT;
			++p;
			skip();
			if (*p == '}')
				return ++p, true;
			for (;;)
			{
				std::string key;
				skip();
				if (*p != '"' || !parseString(key))
					return false;
				skip();
				if (*p++ != ':' || !parse(out.members[key]))
					return false;
				skip();
				if (*p == '}')
					return ++p, true;
				if (*p++ != ',')
					return false;
			}
		}
		if (*p == '[')
		{
			out.kind = Value::ARRAY;
			++p;
			skip();
			if (*p == ']')
				return ++p, true;
			for (;;)
			{
				out.items.emplace_back();
				if (!parse(out.items.back()))
					return false;
				skip();
				if (*p == ']')
					return ++p, true;
				if (*p++ != ',')
					return false;
			}
		}
		if (*p == '"')
			return out.kind = Value::STRING, parseString(out.text);
		if (literal("true"))
			return out.kind = Value::BOOL, out.boolean = true, true;
		if (literal("false"))
			return out.kind = Value::BOOL, true;
		if (literal("null"))
			return true;
		char* end;
		out.number = strtod(p, &end);
		if (end == p)
			return false;
		p = end;
		out.kind = Value::NUMBER;
		return true;
	}
};

std::string quote(const std::string& text)
{
	std::string out = "\"";
	for (unsigned char c : text)
	{
		if (c == '"' || c == '\\')
			out += '\\', out += char(c);
		else if (c < 0x20)
		{
			char escaped[8];
			snprintf(escaped, sizeof escaped, "\\u%04x", c);
			out += escaped;
		}
		else
			out += char(c);
	}
	return out + "\"";
}

std::string write(const Value& value)
{
	switch (value.kind)
	{
	case Value::BOOL: return value.boolean ? "true" : "false";
	case Value::NUMBER:
	{
		char number[32];
		snprintf(number, sizeof number, "%.17g", value.number);
		return number;
	}
	case Value::STRING: return quote(value.text);
	case Value::ARRAY:
	{
		std::string out = "[";
		for (const Value& item : value.items)
			out += (out.size() > 1 ? "," : "") + write(item);
		return out + "]";
	}
	case Value::OBJECT:
	{
		std::string out = "{";
		for (const auto& member : value.members)
			out += (out.size() > 1 ? "," : "") + quote(member.first) + ":" + write(member.second);
		return out + "}";
	}
	default: return "null";
	}
}

// What the service keeps for the initialized app and its checked-in player.
struct Service
{
	bool initialized = false;
	bool checkedIn = false;
	std::string appId;
	std::string playerId;
	std::string playerName;
	Value customProperty;
	Value privateProperty;
};

std::mutex guard;
Service service;
int debugLevel = 4;
std::map<int, std::string> responses;
int lastHandle = 0;

std::string result(int code, const char* description, const std::string& fields = "")
{
	return "{\"result\":{\"code\":" + std::to_string(code) + ",\"description\":" + quote(description) + "}" + fields + "}";
}

std::string accountName()
{
	struct passwd* account = getpwuid(geteuid());
	return account ? account->pw_name : std::to_string(geteuid());
}

// The territory of a locale such as ko_KR.UTF-8, or "" when it names none.
std::string territory(const char* locale)
{
	const char* start = locale ? strchr(locale, '_') : nullptr;
	if (!start)
		return "";
	++start;
	return std::string(start, strcspn(start, ".@"));
}

std::string answer(const std::string& uri, const Value& params)
{
	if (uri == "GSP://initialize")
	{
		std::string appId = params.string("appId"), appSecret = params.string("appSecret");
		if (appId.empty() || appSecret.empty())
			return result(INVALID_ARGUMENT, "appId and appSecret must not be empty");
		service = Service();
		service.initialized = true;
		service.appId = appId;
		return result(SUCCESS, "initialized");
	}
	if (uri == "GSP://system.setDebugLevel")
	{
		const Value* level = params.get("level");
		double value = level && level->kind == Value::NUMBER ? level->number : -1;
		// The levels of GSPSystem.GSPDebugLevel: VERBOSE 0, DEBUG 1, ERROR 3, NONE 4.
		if (value != 0 && value != 1 && value != 3 && value != 4)
			return result(INVALID_ARGUMENT, "unknown debug level");
		debugLevel = int(value);
		return result(SUCCESS, "debug level set");
	}
	if (uri == "GSP://system.getCountry")
	{
		const char* locale = getenv("LC_ALL");
		if (!locale || !*locale)
			locale = getenv("LANG");
		std::string country = territory(locale);
		if (country.empty())
			return result(NOT_FOUND, "the locale names no country");
		return result(SUCCESS, "country", ",\"country\":" + quote(country));
	}
	if (uri == "GSP://system.getSDKVersion")
		return result(SUCCESS, "sdk version", ",\"sdkVersion\":" + quote(SDK_VERSION));

	bool known = uri == "GSP://uninitialize" || uri == "GSP://session.checkIn"
		|| uri == "GSP://localPlayer.getLocalPlayer" || uri == "GSP://localPlayer.setCustomProperty";
	if (!known)
		return result(SERVER_REFUSED, "unknown request");
	if (!service.initialized)
		return result(NOT_INITIALIZED, "not initialized");
	if (uri == "GSP://uninitialize")
	{
		service = Service();
		return result(SUCCESS, "uninitialized");
	}
	if (uri == "GSP://session.checkIn")
	{
		if (!service.checkedIn)
		{
			service.checkedIn = true;
			service.playerName = accountName();
			service.playerId = service.appId + ":" + service.playerName;
			service.customProperty.kind = service.privateProperty.kind = Value::OBJECT;
		}
		return result(SUCCESS, "checked in");
	}
	if (!service.checkedIn)
		return result(NOT_CHECKED_IN, "not checked in");
	if (uri == "GSP://localPlayer.getLocalPlayer")
	{
		std::string player = "{\"playerId\":" + quote(service.playerId) + ",\"name\":" + quote(service.playerName)
			+ ",\"appId\":" + quote(service.appId) + ",\"customProperty\":" + write(service.customProperty)
			+ ",\"privateProperty\":" + write(service.privateProperty) + "}";
		return result(SUCCESS, "local player", ",\"localPlayer\":" + player);
	}
	// GSP://localPlayer.setCustomProperty
	std::string key = params.string("key");
	if (key.empty())
		return result(INVALID_ARGUMENT, "key must not be empty");
	const Value* player = params.get("localPlayer");
	if (!player || player->string("playerId") != service.playerId)
		return result(INVALID_UID, "not the checked-in player");
	const Value* isPrivate = params.get("isPrivate");
	const Value* property = params.get("property");
	Value& properties = isPrivate && isPrivate->boolean ? service.privateProperty : service.customProperty;
	properties.members[key] = property ? *property : Value();
	return result(SUCCESS, "property set");
}

} // namespace

extern "C" {

int GSPSynchronousRequest(const char* request)
{
	Value parsed;
	if (!request || !Parser(request).parseDocument(parsed) || parsed.kind != Value::OBJECT)
		return 0;
	const Value* uri = parsed.get("uri");
	if (!uri || uri->kind != Value::STRING)
		return 0;
	const Value* params = parsed.get("params");
	std::lock_guard<std::mutex> lock(guard);
	std::string response = answer(uri->text, params ? *params : Value());
	responses[++lastHandle] = response;
	return lastHandle;
}

int GSPGetResponseLength(int handle)
{
	std::lock_guard<std::mutex> lock(guard);
	auto found = responses.find(handle);
	return found == responses.end() ? 0 : int(found->second.size());
}

int GSPGetResponse(int handle, char* buffer, int size)
{
	std::lock_guard<std::mutex> lock(guard);
	auto found = responses.find(handle);
	if (found == responses.end() || !buffer || size < int(found->second.size()) + 1)
		return 0;
	memcpy(buffer, found->second.c_str(), found->second.size() + 1);
	responses.erase(found);
	return 1;
}

}
